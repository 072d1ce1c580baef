using System;
using Xamarin.Forms;
using System.Collections.Generic;

namespace CalraNex
{
   public partial class Page1 : ContentPage
   {
      /// <summary>
      /// Tapping a boneyard tile toggles its selection, but only after a series of guards: the game
      /// must not be won, it must be this device's turn, and at least two board slots must hold an
      /// image. Selection is allowed only while qtdPedraMortoComprada is below 1, so once a tile
      /// has been drawn, further taps do nothing.
      /// </summary>
      void imagemMorto_Tapped(object sender, EventArgs e)
      {
         if(ganhou > 0)
         {
            return;
         }
         if(posicaoNoJogo != jogadorDaVez)
         {
            return;
         }
         int contadorVagasOcupadas = 0;
         foreach(Image imgPedraTab in listaPedrasTabuleiro)
         {
            if(imgPedraTab.Source != null)
            {
               contadorVagasOcupadas++;
            }
         }
         if(contadorVagasOcupadas < 2)
         {
            return;
         }
         if(qtdPedraMortoComprada < 1)
         {
            bool temQueComprar = true; //Verificar se tem na mão alguma pedra em que algum número dela bata com o número de algum espaço no tabuleiro. Se uma tiver, não poderá comprar.
		      // Collects the ClassId of every board slot that has one; these values are compared
		      // with single pip characters below, so a slot counts as matching when its ClassId
		      // equals a pip digit.
		      List<string> vagasNoTabuleiro = new List<string>();
            foreach(Image imgPedraTab in listaPedrasTabuleiro)
            {
               if(imgPedraTab.ClassId != null && imgPedraTab.ClassId.ToString() != "")
               {
                  vagasNoTabuleiro.Add(imgPedraTab.ClassId.ToString());
               }
            }
            // Each hand slot's ClassId is a one-character prefix followed by a 1-based tile
            // number, which indexes listaFinalPedrasSelecionadas2; the first two characters of
            // that string are the pips. Example: ClassId "05" gives tile 5, so entry 4 is used,
            // and if it is "23" the pips "2" and "3" are checked. Any pip match forbids drawing.
            for(int i = 0; i < 28; i++)
            {
               if(listaPedras[i].Source != null)
               {
                  int numDaPedra = int.Parse(listaPedras[i].ClassId.ToString().Substring(1));
                  string pedra = listaFinalPedrasSelecionadas2[numDaPedra - 1];
                  string primeiroNumero = pedra.Substring(0,1);
                  string segundoNumero = pedra.Substring(1,1);
                  if(vagasNoTabuleiro.Contains(primeiroNumero))
                  {
                     temQueComprar = false;
                  }
                  if(vagasNoTabuleiro.Contains(segundoNumero))
                  {
                     temQueComprar = false;
                  }
               }
            }
            Image imagemTappedComprar = (Image) sender;
            string classIdComprar = imagemTappedComprar.ClassId.ToString();
            // ClassId is split into a selection flag and the tile number, e.g. "07" becomes
            // {"0","7"}, where "0" means not selected.
            string[] partesDoClassIdComprar = {classIdComprar.Substring(0,1), classIdComprar.Substring(1)};
            if(partesDoClassIdComprar[0] == "0")
            {
               DependencyService.Get<IAudio>().PlayAudioFile("ClickPedraMorto.wav");
               LimpaAzulMorto();
               imagemTappedComprar.Source = Xamarin.Forms.ImageSource.FromFile("ImagemMortoSelecionado.png");
               imagemTappedComprar.ClassId = "1" + partesDoClassIdComprar[1];
               // The confirm button appears only when no hand tile fits the board and the board
               // has at least one open value; otherwise the tile is only highlighted.
               if(temQueComprar && vagasNoTabuleiro.Count > 0)
               {
                  imagemConfirmaMorto.IsVisible = true;
               }
               numPedraMortoSelecionada = partesDoClassIdComprar[1];
               // The column index comes from the StyleId characters after the first 11, minus one:
               // a trailing "3" selects column 2 of gridMorto and listaMorto.
               indiceColunaMortoSelecionada = int.Parse(imagemTappedComprar.StyleId.Substring(11)) - 1;
            }
            else
            {
               // Tapping an already selected tile clears the highlight, hides the confirm button
               // and resets the stored selection.
               imagemTappedComprar.Source = Xamarin.Forms.ImageSource.FromFile("ImagemMorto.png");
               LimpaAzulMorto();
               imagemConfirmaMorto.IsVisible = false;
               numPedraMortoSelecionada = "";
               indiceColunaMortoSelecionada = 0;
            }
         }
      }

      /// <summary>
      /// Moves the selected boneyard tile into the hand, persists hand and boneyard, then checks
      /// whether the player can now play. If not, a single-player game is closed and a multi-player
      /// game becomes a pass.
      /// </summary>
      void imagemConfirmaMorto_Tapped(object sender, EventArgs e)
      {
         try
         {
            // If this lookup throws, the confirm button is hidden and the method exits before any
            // state changes.
            numeroPedraMortoAoPassar = listaNumeroPedraEFakeNumeroPedra[numPedraMortoSelecionada];
         }
         catch(Exception)
         {            
            imagemConfirmaMorto.IsVisible = false;
            return;
         }
         localSettings.SaveSettings("numeroPedraMortoAoPassar", numeroPedraMortoAoPassar.ToString());
         // Collapsing the column hides the drawn tile; setting ClassId to the one-character "0"
         // keeps it out of the boneyard list saved below, which needs a length above 1.
         gridMorto.ColumnDefinitions[indiceColunaMortoSelecionada].Width = new GridLength(0, GridUnitType.Absolute);
         listaMorto[indiceColunaMortoSelecionada].Source = null;
         listaMorto[indiceColunaMortoSelecionada].ClassId = "0";
         // The tile goes into the first empty hand slot, marked unselected with a "0" prefix; if
         // all 28 slots are full it is not placed.
         for(int i = 0; i < 28; i++)
         {
            if(listaPedras[i].Source == null)
            {
               gridPedrasPrincipal.ColumnDefinitions[i].Width = new GridLength(1, GridUnitType.Star);
               listaPedras[i].Source = Xamarin.Forms.ImageSource.FromFile("Pedra" + numPedraMortoSelecionada + ".png");
               listaPedras[i].ClassId = "0" + numPedraMortoSelecionada;
               break;
            }
         }
         // Raising this counter makes the guard in imagemMorto_Tapped refuse any further draw.
         qtdPedraMortoComprada++;
         indiceColunaMortoSelecionada = 0;
         numPedraMortoSelecionada = "";
         imagemConfirmaMorto.IsVisible = false;
         // Builds the hand as numbers joined by ";" and drops the trailing separator, e.g. "3;12;"
         // is saved as "3;12".
         string pedrasNaMao = "";
         for(int i = 0; i < 28; i++)
         {
            if(listaPedras[i].Source != null)
            {
               pedrasNaMao += listaPedras[i].ClassId.ToString().Substring(1) + ";";
            }
         }
         int tamanhoString = pedrasNaMao.Length;
         localSettings.SaveSettings("pedrasNaMao", pedrasNaMao.Substring(0, tamanhoString - 1));
         string pedrasNoMorto = "";
         for(int i = 0; i < 28; i++)
         {
            if(listaMorto[i].Source != null && listaMorto[i].ClassId.ToString().Trim().Length > 1)
            {
               pedrasNoMorto += listaMorto[i].ClassId.ToString().Substring(1) + ";";
            }
         }
         // Same trailing-separator trim; drawing the last tile leaves an empty boneyard, saved as "".
         int tamanhoString2 = pedrasNoMorto.Length;
         localSettings.SaveSettings("pedrasNoMorto", tamanhoString2 > 0 ? pedrasNoMorto.Substring(0, tamanhoString2 - 1) : "");
         // Keeps a duplicate of the boneyard list under a second key.
         if(localSettings.GetSettings("pedrasNoMorto") != null)
         {
            localSettings.SaveSettings("pedrasNoMorto2", localSettings.GetSettings("pedrasNoMorto").ToString());
         }
         localSettings.SaveSettings("qtdPedraMortoComprada", qtdPedraMortoComprada.ToString());
         string umaDasVagas = "";
         string outraVaga = "";
         string indiceUmaDasVagas = "";
         string indiceOutraVaga = "";
         // The stored ends use the form "left:right", where each side is a comma list whose
         // element 1 is a board slot index and element 2 is the open pip value. Example:
         // ",4,6:,9,2" gives slot 4 showing 6 and slot 9 showing 2.
         string[] laterais = localSettings.GetSettings("vagasNoTabuleiro").ToString().Split(':');
            string[] dadosVagaEsquerda = laterais[0].Split(',');
            string[] dadosVagaDireita = laterais[1].Split(',');
            string vagaEsquerda = dadosVagaEsquerda[1];
            string vagaDireita = dadosVagaDireita[1];
            umaDasVagas = dadosVagaEsquerda[2];
            outraVaga = dadosVagaDireita[2];
            indiceUmaDasVagas = vagaEsquerda;
            indiceOutraVaga = vagaDireita;
         // The blocked outcome is assumed first and is cleared below as soon as any hand tile fits
         // an open end.
         if(configQtdJogadores == 1)
         {
            fechou = 1;
            localSettings.SaveSettings("terminado", "2"); //local
         }
         else
         {
            passou = 1;
         }
         // Rereads the hand just saved; entries whose tile string is empty are skipped, and the
         // first tile that has a pip equal to either open value cancels both outcomes.
         string[] pedrasNaMaoSalvas = localSettings.GetSettings("pedrasNaMao").ToString().Split(';');
         foreach(string pedraNaMao in pedrasNaMaoSalvas)
         {
            int numeroPedraNaMao = int.Parse(pedraNaMao);
            string pedra = listaFinalPedrasSelecionadas[numeroPedraNaMao - 1];
            if(pedra != "")
            {
               string numeroTabuleiro0 = pedra.Substring(0,1);
               string numeroTabuleiro1 = pedra.Substring(1,1);
               if(numeroTabuleiro0 == umaDasVagas || numeroTabuleiro0 == outraVaga || numeroTabuleiro1 == umaDasVagas || numeroTabuleiro1 == outraVaga)
               {
                  fechou = 0;
                  localSettings.SaveSettings("terminado", "0"); //local
                  passou = 0;
                  break;
               }
            }
         }
         {
            // For a closed single-player game, both end slots are emptied, the stored ends are
            // cleared, and the current player loses one point.
            if(fechou == 1 && configQtdJogadores == 1)
            {
               listaPedrasTabuleiro[int.Parse(indiceUmaDasVagas)].Source = null;
               listaPedrasTabuleiro[int.Parse(indiceUmaDasVagas)].ClassId = "";
               listaPedrasTabuleiro[int.Parse(indiceOutraVaga)].Source = null;
               listaPedrasTabuleiro[int.Parse(indiceOutraVaga)].ClassId = "";
               localSettings.SaveSettings("vagasNoTabuleiro", "");
               localSettings.SaveSettings("vagasNoTabuleiro2", localSettings.GetSettings("vagasNoTabuleiro"));
               switch(posicaoNoJogo)
               {
                  case 1:
                  player1 -= 1;
                  localSettings.SaveSettings("player1", player1.ToString());
                  textBlockScorePlayer1.Text = player1.ToString();
                  break;
                  case 2:
                  player2 -= 1;
                  localSettings.SaveSettings("player2", player2.ToString());
                  textBlockScorePlayer2.Text = player2.ToString();
                  break;
                  case 3:
                  player3 -= 1;
                  localSettings.SaveSettings("player3", player3.ToString());
                  textBlockScorePlayer3.Text = player3.ToString();
                  break;
                  case 4:
                  player4 -= 1;
                  localSettings.SaveSettings("player4", player4.ToString());
                  textBlockScorePlayer4.Text = player4.ToString();
                  break;
               }
               // A "B" prefix on the last-move text marks the closed round before it is saved and
               // the earlier move labels are restored from settings.
               textBoxJogada1.Text = "B" + textBoxJogada1.Text;
               localSettings.SaveSettings("numUltimaJogada", textBoxJogada1.Text);
               localSettings.SaveSettings("numUltimaJogada2", localSettings.GetSettings("numUltimaJogada"));
               if(localSettings.GetSettings("numPenultimaJogada") != null)
               {
                  textBoxJogada1Penultima.Text = localSettings.GetSettings("numPenultimaJogada").ToString();
               }
               if(localSettings.GetSettings("numAntePenultimaJogada") != null)
               {
                  textBoxJogada1AntePenultima.Text = localSettings.GetSettings("numAntePenultimaJogada").ToString();
               }
               DependencyService.Get<IAudio>().PlayAudioFile("Fechou.wav");
            }
            // In multi-player games a pass only shows the pass indicator and records it; no score
            // changes.
            if(passou == 1 && configQtdJogadores > 1)
            {
               imagemPassei.IsVisible = true;
               localSettings.SaveSettings("botaoPassou", "1"); //local
            }
         }
      }

      /// <summary>
      /// Returns from the board view to the main panel.
      /// </summary>
      void voltarDaMesa_Tapped(object sender, EventArgs e)
      {
         painelTabuleiro.IsVisible = false;
         painelPrincipal.IsVisible = true;
      }

      /// <summary>
      /// Shows the board; on the first call only, the score-config handlers run once, and the "Ok"
      /// marker keeps them from running again.
      /// </summary>
      void imagemMesa_Tapped(object sender, EventArgs e)
      {
         painelTabuleiro.IsVisible = true;
         painelPrincipal.IsVisible = false;
         if(painelPrincipal.ClassId == null)
         {
            ButtonConfigScore_Tapped(null, null);
            voltarDoConfig_Tapped(null, null);
            painelPrincipal.ClassId = "Ok";
         }
      }
   }
}
