/*
 * Handles the table page's taps: placing the selected hand tile on a board slot, passing a turn,
 * switching to the configuration panel, starting a new game and zooming the table. p00_Tapped
 * checks the selected tile against the pip that the tapped slot requires, draws the tile, marks
 * the next slot as open and stores the board and its two open ends in localSettings. It then
 * rebuilds the hand, shifts the three-move history and checks for a win or a blocked table before
 * passing the turn on. Board state lives in the Image controls of listaPedrasTabuleiro and in
 * settings keys, most of which are also copied to a key with a "2" suffix. imagemPassei_Tapped
 * writes a pass into the same history and advances jogadorDaVez in the same cyclic way.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalraNex
{
    public partial class Page1 : ContentPage
    {
        /// <summary>
        /// Places imagemPedraSelecionada on the tapped board image. The tapped slot's ClassId holds
        /// the pip value the slot needs. Its StyleId packs an orientation letter, a two-digit
        /// position and a direction letter. The "vagasNoTabuleiro" setting holds the two open ends,
        /// left then right, as "posicionamento,slot,pip:posicionamento,slot,pip".
        /// </summary>
        private void p00_Tapped(object sender, EventArgs e)
        {



            // "terminado" is "1" after a win and stays "2" after a blocked table, so any value
            // other than "0" stops further placements until a new game resets it.
            if (localSettings.GetSettings("terminado") != null && localSettings.GetSettings("terminado").ToString() != "0")            
            {
                return;
            }

            // A hand tile must be tapped first; without a selection the tap on the board does
            // nothing.
            if (imagemPedraSelecionada == null)
            {
                return;
            }

            string imagemColocada = "";

            var pedraClicada = (Image)sender;
            // The slot index in listaPedrasTabuleiro identifies the slot in both settings strings
            // and in listaPedrasTabuleiroRandomicas.
            int indicePedraClicada = listaPedrasTabuleiro.IndexOf(pedraClicada);

            // StyleId character 1 is the orientation letter, characters 2-3 the position and
            // character 5 the direction letter read later.
            string orientacao = pedraClicada.StyleId.Substring(1, 1);
            string posicaoNoTabuleiro = pedraClicada.StyleId.Substring(2, 2);
            string classeDaPedraClicada = pedraClicada.ClassId;

            // Slots that already hold a tile get a null ClassId, so a second tap on them returns
            // here.
            if (pedraClicada.ClassId == null)
            {
                return;
            }

            // The selected image's ClassId is one prefix character followed by a 1-based number,
            // so a ClassId ending in "5" gives index 4.
            string numeroPedra = imagemPedraSelecionada.ClassId.Substring(1);

            int indicePedraSelecionada = int.Parse(numeroPedra) - 1;

            // The tile is a two-character string of pips, such as "36".
            var pedraSelecionada = listaFinalPedrasSelecionadas2[indicePedraSelecionada];

            // Position "00" marks the starting slot, which takes the first tile and opens both
            // arms at once.
            if (posicaoNoTabuleiro != "00") // Nao é dublê
            {
                string posicionamento = "";
                string numeroDaVaga = "";

                if (classeDaPedraClicada != null) // Se a pedra estiver encaixada em outra
                {
                    // The tile fits only if one of its two pips equals the slot's required value
                    // in numeroDaVaga.
                    string primeiroNumero = pedraSelecionada.Substring(0, 1);
                    string segundoNumero = pedraSelecionada.Substring(1, 1);

                    numeroDaVaga = classeDaPedraClicada;

                    if (numeroDaVaga != primeiroNumero && numeroDaVaga != segundoNumero) // Se a pedraSelecionada nao pode encaixar, dar return
                    {
                        return;
                    }


                    // Se a pedraClicada possui sucessora, transformar sucessora de PV para PH
                    ImageSource bitmap;

                    int sucessora = indicePedraClicada == 27 ? 55 : indicePedraClicada + 1;

                    // The board has 55 slots, indexes 0 to 54. Slots 27 and 54 end the two arms, so
                    // the successor only exists below 55 (55 stands for none after slot 27),
                    // and its orientation letter decides whether the next open slot is drawn as
                    // horizontal ("PH") or vertical ("PV"). If there is no successor, posicionamento stays "".
                    if (sucessora < 55 && listaPedrasTabuleiro[sucessora].StyleId.Substring(1, 1) == "H")
                    {
                        posicionamento = "PH";
                    }
                    else if (sucessora < 55)
                    {
                        posicionamento = "PV";
                    }

                    if (sucessora < 55)
                    {
                        // The open-slot marker image is chosen by the successor's orientation, for
                        // example "PHPosicao.png" for a horizontal slot.
                        bitmap = ImageSource.FromFile(posicionamento + "Posicao.png");
                        listaPedrasTabuleiro[sucessora].Source = bitmap;
                    }


                    // Leitura do GridCard da Pedra Selecionada, e gravacao num pedaco da String da Pedra a ser gravada
                    // atualizados os campos das orientacoes Esquerda ou Direita, caso elas existam
                    string direcao = pedraClicada.StyleId.Substring(5, 1);
                    string pedraNaImagem = "";
                    string pedraNaOrdem = "";
                    string pedraInvertida = "";
                    string outroNumeroNaOrdem = "";
                    string outroNumeroInvertida = "";

                    pedraNaOrdem = primeiroNumero + segundoNumero;
                    pedraInvertida = segundoNumero + primeiroNumero;

                    // pedraNaOrdem is the tile as stored and pedraInvertida the same tile reversed. The pip that did
                    // not match becomes the successor's required value. pedraNaImagem orders the pips for
                    // the image so the matching pip faces the chain, flipped when direcao is "N".
                    // For example, tile "36" on a slot needing 6 gives the successor the value
                    // "3", with pedraNaImagem "63" when direcao is "N" and "36" otherwise.
                    if (pedraNaOrdem.Substring(1, 1) == numeroDaVaga)
                    {
                        if (sucessora < 55)
                        {
                            outroNumeroNaOrdem = pedraNaOrdem.Substring(0, 1);
                            listaPedrasTabuleiro[sucessora].ClassId = outroNumeroNaOrdem;
                        }

                        if (direcao == "N")
                        {
                            pedraNaImagem = pedraInvertida;
                        }
                        else
                        {
                            pedraNaImagem = pedraNaOrdem;
                        }
                    }
                    else
                    {
                        if (sucessora < 55)
                        {
                            outroNumeroInvertida = pedraInvertida.Substring(0, 1);
                            listaPedrasTabuleiro[sucessora].ClassId = outroNumeroInvertida;
                        }

                        if (direcao == "N")
                        {
                            pedraNaImagem = pedraNaOrdem;
                        }
                        else
                        {
                            pedraNaImagem = pedraInvertida;
                        }
                    }


                    // The image name joins "P", the hand number, the slot orientation and the
                    // ordered pips, so hand number 5 on an "H" slot showing "63" loads
                    // "P5H63.png". The same name is stored in the board history.
                    string imagemPedra = "P" + numeroPedra + orientacao + pedraNaImagem;
                    bitmap = ImageSource.FromFile(imagemPedra + ".png");

                    pedraClicada.Source = bitmap;
                    // Clearing ClassId closes the slot so the guard above rejects further taps on
                    // it.
                    pedraClicada.ClassId = null;




                    // Gravar no Localstorage a gravacao da Pedra String, gravacao do numero da pedra no tabuleiro (55 posicoes)
                    // atualizar campo de atualizacao

                    var pedrasNoTabuleiro = localSettings.GetSettings("pedrasNoTabuleiro").ToString();

                    // Board history entries are ";"-separated "imageName,slotIndex" pairs. The
                    // starting tile writes the first pair with no leading ";", and each later tile
                    // is appended.
                    localSettings.SaveSettings("pedrasNoTabuleiro", pedrasNoTabuleiro + ";" + imagemPedra + "," + indicePedraClicada);
                    localSettings.SaveSettings("pedrasNoTabuleiro2", localSettings.GetSettings("pedrasNoTabuleiro"));



                    // Gravar campo de atualizacao do LocalStorage vagasNoTabuleiro 
                    var vagas = localSettings.GetSettings("vagasNoTabuleiro").ToString();

                    // vagas2[0] is the left end and vagas2[1] the right end. Each splits into
                    // orientation, slot index (or "F") and the pip that slot needs.
                    var vagas2 = vagas.Split(':');

                    var vagasE = vagas2[0].Split(',');
                    var vagasD = vagas2[1].Split(',');

                    var pedraE = vagasE[1];
                    var pedraD = vagasD[1];

                    var atualizacao = "";
                    // Only one of the two branches above fills its value, so the non-empty one is
                    // the pip the successor now needs.
                    var outroNumero = outroNumeroNaOrdem;
                    if (outroNumero == "")
                    {
                        outroNumero = outroNumeroInvertida;
                    }

                    // Both ends still open: the end whose slot index matches the tapped slot is
                    // replaced. It becomes "F" when its new open slot is the last one of its arm.
                    if (pedraE != "F" && pedraD != "F")
                    {
                        var nova = "";

                        // Slots 27 and 54 are the last of their arms and are stored as "F".
                        // Readers map "F" back to 27 or 54.
                        if (sucessora == 27 || sucessora == 54)
                        {
                            nova = "F";
                        }
                        else
                        {
                            nova = "" + sucessora;
                        }


                        // Example: with vagas "PH,5,3:PV,30,6", tile "36" on slot 5 leaves pip 6
                        // for slot 6. If slot 6 is horizontal, the new value is "PH,6,6:PV,30,6".
                        if (int.Parse(pedraE) == indicePedraClicada) // atualizar a esquerda
                        {


                            atualizacao = posicionamento + "," + nova + "," + outroNumero + ":" + vagas2[1];

                        }

                        if (int.Parse(pedraD) == indicePedraClicada) // Atualizar a direita
                        {
                            atualizacao = vagas2[0] + ":" + posicionamento + "," + nova + "," + outroNumero;
                        }


                    }
                    else
                    {
                        // When one side is already "F", a tile on that side's last slot (27 or 54)
                        // closes it and leaves the other end as the only open one, written for
                        // both sides; any other tile extends the other side.
                        if (pedraE == "F")
                        {
                            atualizacao = indicePedraClicada == 27 ? vagas2[1] + ":" + vagas2[1] : vagas2[0] + ":" + posicionamento + "," + sucessora + "," + outroNumero;
                        }
                        else
                        {
                            atualizacao = indicePedraClicada == 54 ? vagas2[0] + ":" + vagas2[0] : posicionamento + "," + sucessora + "," + outroNumero + ":" + vagas2[1];
                        }
                    }


                    // The rebuilt ends replace the old value and are copied to the "2" key.
                    localSettings.SaveSettings("vagasNoTabuleiro", atualizacao);
                    localSettings.SaveSettings("vagasNoTabuleiro2", localSettings.GetSettings("vagasNoTabuleiro"));

                    imagemColocada = imagemPedra;

                } // das versoes de encaixe que nao e o dormitorio

            }
            else      // EH Dublê que esta sendo encostada na mesa            
            {
                // The starting tile keeps its stored pip order in the image name.
                string imagemPedra = "P" + numeroPedra + orientacao + pedraSelecionada;

                ImageSource bitmap;

                bitmap = ImageSource.FromFile(imagemPedra + ".png");

                pedraClicada.Source = bitmap;

                bitmap = ImageSource.FromFile("PHPosicao" + ".png");
                // Slots 1 and 28 start the left and right arms. The left arm needs the tile's
                // second pip and the right arm its first, matching the "vagasNoTabuleiro" value
                // written below.
                listaPedrasTabuleiro[1].Source = bitmap;
                listaPedrasTabuleiro[1].ClassId = pedraSelecionada.Substring(1, 1);

                listaPedrasTabuleiro[28].Source = bitmap;
                listaPedrasTabuleiro[28].ClassId = pedraSelecionada.Substring(0, 1);

                listaPedrasTabuleiro[0].ClassId = null;

                // The board history restarts with this single pair at slot index 0, replacing any
                // earlier value.
                localSettings.SaveSettings("pedrasNoTabuleiro", imagemPedra + ",0");
                localSettings.SaveSettings("pedrasNoTabuleiro2", localSettings.GetSettings("pedrasNoTabuleiro"));
                localSettings.SaveSettings("vagasNoTabuleiro", "PH,1," + pedraSelecionada.Substring(1, 1) + ":PH,28," + pedraSelecionada.Substring(0, 1));
                localSettings.SaveSettings("vagasNoTabuleiro2", localSettings.GetSettings("vagasNoTabuleiro"));

                imagemColocada = imagemPedra;
            }


            // The placement sound plays for both the starting tile and later tiles, before the
            // hand is updated.
            DependencyService.Get<IAudio>().PlayAudioFile("ColocaPedraMesa.wav");

            // Atualizacao de campos comuns a dublê ou nao dublê

            // Deletar o valor recordado no GridColumns
            // colocar a pedra selecionada nula            
            // atualizar qtddepedras de morto comprada para 0
            // e justamente pelo fato de selecionada nao estar mais ativa, tem que zerar
            listaFinalPedrasSelecionadas[indicePedraSelecionada] = "";
            // The tile leaves the hand: its entry is emptied, its hand column is collapsed to zero
            // width and its image is cleared. Any count of bought "morto" tiles for this turn is
            // reset.
            gridPedrasPrincipal.ColumnDefinitions[indiceColunaPedraSelecionada].Width = new GridLength(0);
            listaPedras[indiceColunaPedraSelecionada].ClassId = null;
            listaPedras[indiceColunaPedraSelecionada].Source = null;
            qtdPedraMortoComprada = 0;
            localSettings.SaveSettings("qtdPedraMortoComprada", "0");
            numeroPedraMortoAoPassar = "";
            localSettings.SaveSettings("numeroPedraMortoAoPassar", "");

            // With no selection, further board taps return early until another hand tile is
            // chosen.
            imagemPedraSelecionada = null;








            // Rebuilds the hand from the 28 hand images that still have a picture, keeping the
            // number after each ClassId's prefix. Hand numbers 3 and 12 give "3;12".
            string pedrasPresentes = "";

            for (int w = 0; w < 28; w++)
            {
                if (listaPedras[w].Source != null)
                {
                    pedrasPresentes += listaPedras[w].ClassId.ToString().Substring(1) + ";";
                }

            }

            // The trailing ";" is trimmed. An empty hand saves "" and marks a win below.
            int tamanho = pedrasPresentes.Length;

            if (tamanho > 0)
            {
                localSettings.SaveSettings("pedrasNaMao", pedrasPresentes.Substring(0, tamanho - 1));
            }
            else
            {
                localSettings.SaveSettings("pedrasNaMao", "");
            }



            // Colocar a aresta respectiva da mesa em Jogada
            var jogada1 = listaMiniPedras[imagemColocada];
            // The move text is the mini-tile code of the placed image followed by the random code
            // of the slot it went to.
            var jogada2 = listaPedrasTabuleiroRandomicas[indicePedraClicada];
            textBoxJogada1.Text = jogada1 + jogada2;
            // The history shifts oldest first, antepenultimate taking the penultimate and
            // penultimate taking the last, so no value is overwritten before it is copied.
            if (localSettings.GetSettings("numPenultimaJogada") != null)
            {
                localSettings.SaveSettings("numAntePenultimaJogada", localSettings.GetSettings("numPenultimaJogada").ToString());
                localSettings.SaveSettings("numAntePenultimaJogada2", localSettings.GetSettings("numAntePenultimaJogada"));
            }

            if (localSettings.GetSettings("numUltimaJogada") != null)
            {
                localSettings.SaveSettings("numPenultimaJogada", localSettings.GetSettings("numUltimaJogada").ToString());
                localSettings.SaveSettings("numPenultimaJogada2", localSettings.GetSettings("numPenultimaJogada"));
            }

            // The new move becomes the last one, and the text boxes show the shifted history.
            localSettings.SaveSettings("numUltimaJogada", textBoxJogada1.Text);
            localSettings.SaveSettings("numUltimaJogada2", localSettings.GetSettings("numUltimaJogada"));

            if (localSettings.GetSettings("numPenultimaJogada") != null)
            {
                textBoxJogada1Penultima.Text = localSettings.GetSettings("numPenultimaJogada").ToString();
            }

            if (localSettings.GetSettings("numAntePenultimaJogada") != null)
            {
                textBoxJogada1AntePenultima.Text = localSettings.GetSettings("numAntePenultimaJogada").ToString();
            }


            string extremidade1 = "";
            string extremidade2 = "";

            string extremi1 = "";
            string extremi2 = "";

            // Both ends are read back after the update. Field 1 is the open slot index and field 2
            // is the pip it needs. A side at "F" has its open slot on the last one of its arm, 27
            // on the left and 54 on the right.
            var vagasNoTabuleiro = localSettings.GetSettings("vagasNoTabuleiro").ToString();

            // Ends are read again after the update so win and block checks use the state that
            // includes this tile.
            var ladosDasVagas = vagasNoTabuleiro.Split(':');
            var vagasE2 = ladosDasVagas[0].Split(',');
            var vagasD2 = ladosDasVagas[1].Split(',');

            var dormitorioE = vagasE2[1];
            var dormitorioD = vagasD2[1];

            extremidade1 = vagasE2[2];
            extremidade2 = vagasD2[2];

            // "F" maps back to the last slot of each arm so the open-slot markers there can be
            // cleared.
            extremi1 = dormitorioE == "F" ? "27" : dormitorioE;
            extremi2 = dormitorioD == "F" ? "54" : dormitorioD;


            // An empty hand is a win for this device's player.
            if (pedrasPresentes == "") // Ganhou
            {
                DependencyService.Get<IAudio>().PlayAudioFile("Ganhou.wav");

                qtdPedraMortoComprada = 0;
                ganhou = 1;

                localSettings.SaveSettings("terminado", "1");


                // The two open-slot markers are removed and their ClassIds set to "", so no slot
                // accepts a tile after the game ends.
                listaPedrasTabuleiro[int.Parse(extremi1)].Source = null;
                listaPedrasTabuleiro[int.Parse(extremi1)].ClassId = "";

                listaPedrasTabuleiro[int.Parse(extremi2)].Source = null;
                listaPedrasTabuleiro[int.Parse(extremi2)].ClassId = "";




                localSettings.SaveSettings("vagasNoTabuleiro", "");
                localSettings.SaveSettings("vagasNoTabuleiro2", localSettings.GetSettings("vagasNoTabuleiro"));


                // posicaoNoJogo, from 1 to 4, picks which player's score goes up, is saved and is
                // shown.
                switch (posicaoNoJogo)
                {
                    case 1:
                        player1++;
                        localSettings.SaveSettings("player1", player1.ToString());
                        textBlockScorePlayer1.Text = player1.ToString();
                        break;
                    case 2:
                        player2++;
                        localSettings.SaveSettings("player2", player2.ToString());
                        textBlockScorePlayer2.Text = player2.ToString();
                        break;
                    case 3:
                        player3++;
                        localSettings.SaveSettings("player3", player3.ToString());
                        textBlockScorePlayer3.Text = player3.ToString();
                        break;
                    case 4:
                        player4++;
                        localSettings.SaveSettings("player4", player4.ToString());
                        textBlockScorePlayer4.Text = player4.ToString();
                        break;
                }

                // The "W" prefix marks a winning move, already the last one in the history.
                localSettings.SaveSettings("numUltimaJogada", "W" + localSettings.GetSettings("numUltimaJogada").ToString());
                localSettings.SaveSettings("numUltimaJogada2", localSettings.GetSettings("numUltimaJogada"));

                // The displayed last move now carries the "W" prefix.
                textBoxJogada1.Text = localSettings.GetSettings("numUltimaJogada").ToString();
                if (localSettings.GetSettings("numPenultimaJogada") != null)
                {
                    textBoxJogada1Penultima.Text = localSettings.GetSettings("numPenultimaJogada").ToString();
                }
                if (localSettings.GetSettings("numAntePenultimaJogada") != null)
                {
                    textBoxJogada1AntePenultima.Text = localSettings.GetSettings("numAntePenultimaJogada").ToString();
                }




                // With more than one player the move is spoken before "Domino".
                if (configQtdJogadores > 1)                
                {
                    servicoSpeech.Falar(textBoxJogada1.Text);
                }
                servicoSpeech.Falar("Domino");

                
                DependencyService.Get<IAudio>().PlayAudioFile("Ganhou.wav");


                // The video is shown after the win sound.
                ExibeVideo();
            }
            else
            {            
                // Blocked check: the table is assumed closed ("terminado" = "2"). Any remaining
                // selected tile with a pip equal to either open end reopens it and resets
                // "terminado" to "0".
                fechou = 1;

                localSettings.SaveSettings("terminado", "2");

                string listaSalva = "";
                foreach (string pedra in listaFinalPedrasSelecionadas)
                {
                    listaSalva += pedra + ";";

                    if (pedra != "")
                    {
                        string primeiroNumero = pedra.Substring(0, 1);
                        string segundoNumero = pedra.Substring(1, 1);

                        // Example: ends needing 2 and 5 with remaining tiles "34" and "15": "15"
                        // matches 5, so fechou becomes 0.
                        if (primeiroNumero == extremidade1 || primeiroNumero == extremidade2 ||
                            segundoNumero == extremidade1 || segundoNumero == extremidade2)
                        {
                            fechou = 0;
                            localSettings.SaveSettings("terminado", "0");
                        }

                    }

                }

                // This trims the trailing ";". Every entry, including empty ones, adds a ";", so
                // listaSalva is never empty here.
                int tamanhoLista = listaSalva.Length;
                // The selected-tile list is saved with its empty entries kept, so positions stay
                // aligned with the hand numbers.
                localSettings.SaveSettings("listaFinalPedrasSelecionadas", listaSalva.Substring(0, tamanhoLista - 1));


                // A blocked table lowers this player's score, clears both open-slot markers and
                // empties the open ends.
                if (fechou == 1)
                {

                    DependencyService.Get<IAudio>().PlayAudioFile("Fechou.wav");

                    listaPedrasTabuleiro[int.Parse(extremi1)].Source = null;
                    listaPedrasTabuleiro[int.Parse(extremi1)].ClassId = "";


                    listaPedrasTabuleiro[int.Parse(extremi2)].Source = null;
                    listaPedrasTabuleiro[int.Parse(extremi2)].ClassId = "";


                    localSettings.SaveSettings("vagasNoTabuleiro", "");
                    localSettings.SaveSettings("vagasNoTabuleiro2", localSettings.GetSettings("vagasNoTabuleiro"));

                    switch (posicaoNoJogo)
                    {
                        case 1:
                            player1--;
                            localSettings.SaveSettings("player1", player1.ToString());
                            textBlockScorePlayer1.Text = player1.ToString();
                            break;
                        case 2:
                            player2--;
                            localSettings.SaveSettings("player2", player2.ToString());
                            textBlockScorePlayer2.Text = player2.ToString();
                            break;
                        case 3:
                            player3--;
                            localSettings.SaveSettings("player3", player3.ToString());
                            textBlockScorePlayer3.Text = player3.ToString();
                            break;
                        case 4:
                            player4--;
                            localSettings.SaveSettings("player4", player4.ToString());
                            textBlockScorePlayer4.Text = player4.ToString();
                            break;
                    }

                    // The "B" prefix marks a move that closed the table. It is saved as the last
                    // move.
                    textBoxJogada1.Text = "B" + textBoxJogada1.Text;

                    localSettings.SaveSettings("numUltimaJogada", textBoxJogada1.Text);
                    localSettings.SaveSettings("numUltimaJogada2", localSettings.GetSettings("numUltimaJogada"));

                    if (localSettings.GetSettings("numPenultimaJogada") != null)
                    {
                        textBoxJogada1Penultima.Text = localSettings.GetSettings("numPenultimaJogada").ToString();
                    }
                    if (localSettings.GetSettings("numAntePenultimaJogada") != null)
                    {
                        textBoxJogada1AntePenultima.Text = localSettings.GetSettings("numAntePenultimaJogada").ToString();
                    }


                    servicoSpeech.Falar(textBoxJogada1.Text);


                    ExibeVideo();
                }


                // Atualizar o Player
                // NAO terminar a rodada
                if (configQtdJogadores > 1)
                {
                    // With more than one player, the repair icon and its count are reset after
                    // every successful placement.
                    imageRepair.IsVisible = false;
                    localSettings.SaveSettings("imageRepair", "0");
                    localSettings.SaveSettings("imageRepairQtd", "0");
                }


                // The turn only moves on when the table is still open. It cycles from 1 to
                // configQtdJogadores, so with 3 players turn 3 goes back to 1.
                if (fechou == 0 && configQtdJogadores > 1) // nao fechou e mais de um jogador
                {
                    jogadorDaVez++;


                    if (jogadorDaVez > configQtdJogadores)
                    {
                        jogadorDaVez = 1;
                    }

                    localSettings.SaveSettings("jogadorDaVez", jogadorDaVez.ToString());
                    localSettings.SaveSettings("jogadorDaVez2", localSettings.GetSettings("jogadorDaVez"));

                    // Nova imagem de mapa do player
                    string destino = "";
                    // The player map image shows whose turn it is. A value outside 1-4 leaves
                    // destino empty.
                    switch (jogadorDaVez)
                    {
                        case 1:
                            destino = "MapaPlayers1.png";
                            break;
                        case 2:
                            destino = "MapaPlayers2.png";
                            break;
                        case 3:
                            destino = "MapaPlayers3.png";
                            break;
                        case 4:
                            destino = "MapaPlayers4.png";
                            break;

                    }

                    ImageSource bitmap;

                    bitmap = ImageSource.FromFile(destino);
                    ButtonMapaPlayers.Source = bitmap;

                    // Desabilitar Text Box Jogada 2 e confirmar outros player
                    if (posicaoNoJogo == jogadorDaVez)
                    {
                        // The input for other players' moves is hidden when the turn comes back to
                        // this device's player and shown otherwise.
                        textBoxJogada2.IsVisible = false;
                        confirmarJogadaOutros.IsVisible = false;
                    }
                    else
                    {
                        textBoxJogada2.IsVisible = true;
                        confirmarJogadaOutros.IsVisible = true;
                    }

                    // The move is announced only on this path. The blocked path already spoke it
                    // above.
                    servicoSpeech.Falar(textBoxJogada1.Text);

                }

            } // do ganhou e fechou forem diferentes de 1

        }

        /// <summary>
        /// Swaps the tile grid and "morto" bar for the configuration grid and bar, and shows the
        /// new-game and back buttons.
        /// </summary>
        private void ButtonConfigScore_Tapped(object sender, EventArgs e)
        {
            gridPedrasPrincipal.IsVisible = false;
            gridConfig.IsVisible = true;
            gridBarraMorto.IsVisible = false;
            gridBarraConfig.IsVisible = true;
            ButtonConfigScore.IsVisible = false;
            buttonNewGame.IsVisible = true;
            voltarDoConfig.IsVisible = true;

        }

        /// <summary>
        /// Restores the board view. It also serves as the last step of a new game, which calls it
        /// with null arguments.
        /// </summary>
        private void voltarDoConfig_Tapped(object sender, EventArgs e)
        {
            gridPedrasPrincipal.IsVisible = true;
            gridConfig.IsVisible = false;
            gridBarraMorto.IsVisible = true;
            gridBarraConfig.IsVisible = false;
            ButtonConfigScore.IsVisible = true;
        }

        /// <summary>
        /// Switches the configuration panel into player editing: add/remove and choose icons plus
        /// cancel/confirm appear, while scores, send/read icons and the panel's own buttons are
        /// hidden.
        /// </summary>
        private void buttonConfig_Tapped(object sender, EventArgs e)
        {

            imagemAddRemovePlayer2.IsVisible = true;
            imagemAddRemovePlayer3.IsVisible = true;
            imagemAddRemovePlayer4.IsVisible = true;

            textBlockScorePlayer1.IsVisible = false;
            textBlockScorePlayer2.IsVisible = false;
            textBlockScorePlayer3.IsVisible = false;
            textBlockScorePlayer4.IsVisible = false;

            imagemEscolhePlayer1.IsVisible = true;
            imagemEscolhePlayer2.IsVisible = true;
            imagemEscolhePlayer3.IsVisible = true;
            imagemEscolhePlayer4.IsVisible = true;

            imagemCancelaConfig.IsVisible = true;
            imagemConfirmaConfig.IsVisible = true;

            voltarDoConfig.IsVisible = false;
            buttonNewGame.IsVisible = false;
            buttonConfig.IsVisible = false;

            imagemSendReadPlayer2.IsVisible = false;
            imagemSendReadPlayer1.IsVisible = false;
            imagemSendReadPlayer3.IsVisible = false;
            imagemSendReadPlayer4.IsVisible = false;
        }



        private async void buttonNewGame_Tapped(object sender, EventArgs e)
        {
            // Accept is labelled "No" and cancel "Yes", so DisplayAlert returns false when the
            // user taps "Yes" and the reset goes ahead.
            bool saida = await DisplayAlert("New Game", "Are you sure?", "No", "Yes");

            if (saida == false)
            {
                qtdPedraMortoComprada = 0;

                localSettings.SaveSettings("qtdPedraMortoComprada", "0");

                // While the send-configuration icon shows, the user must agree to send the
                // configuration file first. Tapping "No" abandons the whole new game.
                if (imagemSendReadPlayer1.IsVisible)
                {
                    bool naoEnviar = await DisplayAlert("Configuration", "Do you send the DominoesSOLO.txt for all players?", "No", "Yes");

                    if(naoEnviar == false)
                    { 
                    imagemSendReadPlayer1.IsVisible = false;
                    localSettings.SaveSettings("botaoSendConfig", "0");
                    localSettings.SaveSettings("botaoReceiveConfig2", "0");
                    localSettings.SaveSettings("botaoReceiveConfig3", "0");
                    localSettings.SaveSettings("botaoReceiveConfig4", "0");

                    localSettings.SaveSettings("NewGameVisiblePublish", "0");
                    }
                    else
                    {
                        return;
                    }
                }



                // Retirar pedras do tabuleiro
                foreach (Image imagem0 in listaPedrasTabuleiro)
                {
                    // Every board slot loses its picture and its required pip, so no slot accepts
                    // a tile until it is set again.
                    imagem0.Source = null;
                    imagem0.ClassId = null;
                }





                // Fechar grid de pedras
                var nova = new GridLength(1, GridUnitType.Star);
                // The hand grid shows its first 7 of 28 columns at equal width, and the rest are
                // collapsed.
                for (int z = 0; z < 7; z++)
                {
                    gridPedrasPrincipal.ColumnDefinitions[z].Width = nova;
                }
                for (int z = 7; z < 28; z++)
                {
                    gridPedrasPrincipal.ColumnDefinitions[z].Width = new GridLength(0);
                }



                // The random codes are reset to "0" for all 28 tiles and all 55 board slots.
                for (int v = 0; v < 28; v++)
                {
                    listaPedrasRandomicas[v] = "0";

                }
                for (int v = 0; v < 55; v++)
                {
                    listaPedrasTabuleiroRandomicas[v] = "0";
                }




                // Retirar pedras do gridMorto

                for (int k1 = 0; k1 < 21; k1++)
                {
                    // The "morto" grid shows 21 columns and hides 7. Its images are cleared with
                    // ClassId "0".
                    gridMorto.ColumnDefinitions[k1].Width = nova;
                }
                for (int k2 = 21; k2 < 28; k2++)
                {
                    gridMorto.ColumnDefinitions[k2].Width = new GridLength(0);

                }

                for (int k3 = 0; k3 < 28; k3++)
                {
                    listaMorto[k3].Source = null;
                    listaMorto[k3].ClassId = "0";
                }

                for (int k4 = 0; k4 < 28; k4++)
                {
                    // Only the hand images' pictures are cleared here. Their ClassIds are left
                    // unchanged.
                    listaPedras[k4].Source = null;
                }

                // Terminado modificado
                localSettings.SaveSettings("terminado", "0");

                GeraNovaPartida();


                // Returns to the board view, then shows the video.
                voltarDoConfig_Tapped(null, null);

                ExibeVideo();
            }
            else
            {
                return;
            }

        }

        /// <summary>
        /// Each tap raises the table panel's scale by 0.1 from its current value. The matching
        /// handler below lowers it by the same step.
        /// </summary>
        private void botaoZoomMais_Clicked(object sender, EventArgs e)
        {
            painelMesa.Scale += 0.1;
        }

        private void botaoZoomMenos_Clicked(object sender, EventArgs e)
        {
            painelMesa.Scale -= 0.1;
        }

        /// <summary>
        /// Records a pass for this device's player. The pass text encodes the random codes of both
        /// open-end slots, or of the left end plus a bought "morto" tile number. The turn then
        /// moves to the next player.
        /// </summary>
        private void imagemPassei_Tapped(object sender, EventArgs e)
        {
            // Player esta passando, retirar mapa da barra esquerda



            if (jogadorDaVez != posicaoNoJogo) // quer dizer que esta clicado errado pois nao era  a vez do player
            {
                // A pass outside this player's turn plays an error sound and only increases
                // contadorTentativasErradas.
                DependencyService.Get<IAudio>().PlayAudioFile("Error.wav");
                contadorTentativasErradas++;
                return;
            }



            // Ler Array de vaga do tabuleiro
            var vagasNoTabuleiro = localSettings.GetSettings("vagasNoTabuleiro").ToString();


            // Uses the same open-end format as p00_Tapped, with "F" standing for slot 27 on the
            // left or 54 on the right.
            var ladosDasVagas = vagasNoTabuleiro.Split(':');
            var vagasE2 = ladosDasVagas[0].Split(',');
            var vagasD2 = ladosDasVagas[1].Split(',');

            var dormitorioE = vagasE2[1] == "F" ? "27" : vagasE2[1];
            var dormitorioD = vagasD2[1] == "F" ? "54" : vagasD2[1];


            // Both open slot indexes are parsed here; a side at "F" has its open slot on the last
            // one of its arm. This throws if vagasNoTabuleiro is empty.
            var indiceE = int.Parse(dormitorioE);
            var indiceD = int.Parse(dormitorioD);


            // Extrair os valores para o caso da pedra passada a falta no tabuleiro

            var pedraPassada1 = listaPedrasTabuleiroRandomicas[indiceE];
            // Single-character codes are left-padded, so "7" becomes "07" and every code in the
            // pass text has two characters.
            if (pedraPassada1.Length == 1)
            {
                pedraPassada1 = "0" + pedraPassada1;
            }

            var pedraPassada2 = listaPedrasTabuleiroRandomicas[indiceD];
            if (pedraPassada2.Length == 1)
            {
                pedraPassada2 = "0" + pedraPassada2;
            }



            // resto do codigo do botao de passar
            if (numeroPedraMortoAoPassar == "" && CalculaQtdMorto() == 0)
            {
                // With no "morto" tile bought and a count of 0 from CalculaQtdMorto, "00" is used,
                // which selects the two-end form of the pass text below.
                numeroPedraMortoAoPassar = "00";
            }




            // The history shifts exactly as in p00_Tapped before the pass is stored as the last
            // move.
            if (localSettings.GetSettings("numPenultimaJogada") != null)
            {
                localSettings.SaveSettings("numAntePenultimaJogada", localSettings.GetSettings("numPenultimaJogada").ToString());
                localSettings.SaveSettings("numAntePenultimaJogada2", localSettings.GetSettings("numAntePenultimaJogada"));
            }

            if (localSettings.GetSettings("numUltimaJogada") != null)
            {
                localSettings.SaveSettings("numPenultimaJogada", localSettings.GetSettings("numUltimaJogada").ToString());
                localSettings.SaveSettings("numPenultimaJogada2", localSettings.GetSettings("numPenultimaJogada"));
            }

            // Example: left code "07" and right code "12" give the pass text "00712" when
            // numeroPedraMortoAoPassar is "00".
            var jogadaPasse = pedraPassada1 + pedraPassada2;
            var jogadaPasseComMorto = pedraPassada1 + numeroPedraMortoAoPassar;
            // The "0" suffix is meant to make a repeated pass text differ.
            if (localSettings.GetSettings("numUltimaJogada") == "0" + jogadaPasse || localSettings.GetSettings("numUltimaJogada") == "0" + jogadaPasseComMorto)
            {
                jogadaPasse = jogadaPasse + "0";
                jogadaPasseComMorto = jogadaPasseComMorto + "0";
            }

            // The text is always saved with a leading "0" that marks a pass.
            if (numeroPedraMortoAoPassar == "00")
            {
                localSettings.SaveSettings("numUltimaJogada", "0" + jogadaPasse);
            }
            else
            {
                localSettings.SaveSettings("numUltimaJogada", "0" + jogadaPasseComMorto);
            }
            localSettings.SaveSettings("numUltimaJogada2", localSettings.GetSettings("numUltimaJogada"));


            textBoxJogada1.Text = localSettings.GetSettings("numUltimaJogada").ToString();
            if (localSettings.GetSettings("numPenultimaJogada") != null)
            {
                textBoxJogada1Penultima.Text = localSettings.GetSettings("numPenultimaJogada").ToString();
            }
            if (localSettings.GetSettings("numAntePenultimaJogada") != null)
            {
                textBoxJogada1AntePenultima.Text = localSettings.GetSettings("numAntePenultimaJogada").ToString();
            }


            // The turn advances cyclically from 1 to configQtdJogadores, and the player map image
            // is updated to match.
            jogadorDaVez++;
            if (jogadorDaVez > configQtdJogadores)
            {
                jogadorDaVez = 1;
            }

            localSettings.SaveSettings("jogadorDaVez", jogadorDaVez.ToString());
            localSettings.SaveSettings("jogadorDaVez2", localSettings.GetSettings("jogadorDaVez"));

            // Nova imagem de mapa do player
            string destino = "";
            switch (jogadorDaVez)
            {
                case 1:
                    destino = "MapaPlayers1.png";
                    break;
                case 2:
                    destino = "MapaPlayers2.png";
                    break;
                case 3:
                    destino = "MapaPlayers3.png";
                    break;
                case 4:
                    destino = "MapaPlayers4.png";
                    break;
            }

            ImageSource bitmap;

            bitmap = ImageSource.FromFile(destino);
            ButtonMapaPlayers.Source = bitmap;


            // After passing, the pass button and repair icon are hidden and their settings reset.
            // The other-players input is shown because the turn now belongs to someone else.
            imagemPassei.IsVisible = false;
            localSettings.SaveSettings("botaoPassou", "0");

            imageRepair.IsVisible = false;
            localSettings.SaveSettings("imageRepair", "0");
            localSettings.SaveSettings("imageRepairQtd", "0");

            textBoxJogada2.IsVisible = true;
            confirmarJogadaOutros.IsVisible = true;

            // The "morto" purchase count and tile number are reset so the next pass starts clean.
            qtdPedraMortoComprada = 0;
            localSettings.SaveSettings("qtdPedraMortoComprada", "0");
            

            numeroPedraMortoAoPassar = "";
            localSettings.SaveSettings("numeroPedraMortoAoPassar", "");

            // imagemMesa_Tapped is called with null arguments after the pass is recorded.
            imagemMesa_Tapped(null, null);

            // naoFalar suppresses speech for a single pass and is then cleared.
            if (naoFalar == false)
            {
                servicoSpeech.Falar(textBoxJogada1.Text);
            }
            naoFalar = false;

        }




    }
}
