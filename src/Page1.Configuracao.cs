/*
 * Runs the setup screen: picking this device's seat, turning players 2 to 4 on and off in order,
 * confirming or cancelling, exchanging the game text file after a confirm, and undoing the last
 * move. The setup lives in the fields posicaoNoJogo, configPlayer2-4 and configQtdJogadores, and
 * localSettings keeps a copy of each as a string. Cancel reads that stored copy back into the
 * fields and controls, and Confirm writes the fields out through SalvaConfiguracao. After a
 * confirm, seat 1 in a multi-player game runs Configurar and can share the saved file text. Seats
 * 2 to 4 open a picker instead, and the text they receive is saved before a new game starts.
 * LimparTela and ReparaParcial reset or rebuild the board controls from fixed-size lists and from
 * delimited settings strings.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Xamarin.Forms;

namespace CalraNex
{
    public partial class Page1 : ContentPage
    {
        /// <summary>
        /// Throws away unconfirmed edits by reloading every setup value from localSettings, then
        /// hides the setup controls and shows the score and game buttons again. Each key is applied
        /// only when it exists, so with nothing stored the fields keep their in-memory values. The
        /// stored strings must parse: int.Parse and bool.Parse throw on anything else.
        /// </summary>
        private void imagemCancelaConfig_Tapped(object sender, EventArgs e)
        {
            if (localSettings.GetSettings("posicaoNoJogo") != null)
            {
                // Restores the saved seat, then redraws the four radio images so that only the
                // saved seat's image is selected.
                posicaoNoJogo = int.Parse(localSettings.GetSettings("posicaoNoJogo").ToString());
                ImageSource source1;
                ImageSource source5;
                source1 = ImageSource.FromFile("BotaoRadioNaoSelecionado.png");
                imagemEscolhePlayer1.Source = source1;
                imagemEscolhePlayer2.Source = source1;
                imagemEscolhePlayer3.Source = source1;
                imagemEscolhePlayer4.Source = source1;
                source5 = ImageSource.FromFile("BotaoRadioSelecionado.png");
                // The selected image is the one whose StyleId ends with the seat number. With
                // posicaoNoJogo 3, only a StyleId ending in "3" gets the selected image.
                if (imagemEscolhePlayer1.StyleId.EndsWith(posicaoNoJogo.ToString()))
                {
                    imagemEscolhePlayer1.Source = source5;
                }
                if (imagemEscolhePlayer2.StyleId.EndsWith(posicaoNoJogo.ToString()))
                {
                    imagemEscolhePlayer2.Source = source5;
                }
                if (imagemEscolhePlayer3.StyleId.EndsWith(posicaoNoJogo.ToString()))
                {
                    imagemEscolhePlayer3.Source = source5;
                }
                if (imagemEscolhePlayer4.StyleId.EndsWith(posicaoNoJogo.ToString()))
                {
                    imagemEscolhePlayer4.Source = source5;
                }
                imagemEscolhePlayer1.IsVisible = false;
                imagemEscolhePlayer2.IsVisible = false;
                imagemEscolhePlayer3.IsVisible = false;
                imagemEscolhePlayer4.IsVisible = false;
            }
            if (localSettings.GetSettings("configPlayer2") != null)
            {
                // ClassId "+" marks a player as added and "-" as removed. The add/remove handlers
                // read this marker to choose their branch, so it must agree with configPlayer2-4.
                configPlayer2 = bool.Parse(localSettings.GetSettings("configPlayer2").ToString());
                if (configPlayer2)
                {
                    ImageSource source2, source3;
                    source2 = ImageSource.FromFile("RemoveJogador.png");
                    imagemAddRemovePlayer2.Source = source2;
                    source3 = ImageSource.FromFile("Player2Azul.png");
                    imagemPlayer2.Source = source3;
                    imagemAddRemovePlayer2.ClassId = "+";
                }
                else
                {
                    ImageSource source11, source21;
                    source11 = ImageSource.FromFile("AdicionaJogador.png");
                    imagemAddRemovePlayer2.Source = source11;
                    source21 = ImageSource.FromFile("Player2Cinza.png");
                    imagemPlayer2.Source = source21;
                    imagemAddRemovePlayer2.ClassId = "-";
                }
            }
            if (localSettings.GetSettings("configPlayer3") != null)
            {
                configPlayer3 = bool.Parse(localSettings.GetSettings("configPlayer3").ToString());
                if (configPlayer3)
                {
                    ImageSource source2, source3;
                    source2 = ImageSource.FromFile("RemoveJogador.png");
                    imagemAddRemovePlayer3.Source = source2;
                    source3 = ImageSource.FromFile("Player3Azul.png");
                    imagemPlayer3.Source = source3;
                    imagemAddRemovePlayer3.ClassId = "+";
                }
                else
                {
                    ImageSource source12, source21;
                    source12 = ImageSource.FromFile("AdicionaJogador.png");
                    imagemAddRemovePlayer3.Source = source12;
                    source21 = ImageSource.FromFile("Player3Cinza.png");
                    imagemPlayer3.Source = source21;
                    imagemAddRemovePlayer3.ClassId = "-";
                }
            }
            if (localSettings.GetSettings("configPlayer4") != null)
            {
                configPlayer4 = bool.Parse(localSettings.GetSettings("configPlayer4").ToString());
                if (configPlayer4)
                {
                    ImageSource source2, source3;
                    source2 = ImageSource.FromFile("RemoveJogador.png");
                    imagemAddRemovePlayer4.Source = source2;
                    source3 = ImageSource.FromFile("Player4Azul.png");
                    imagemPlayer4.Source = source3;
                    imagemAddRemovePlayer4.ClassId = "+";
                }
                else
                {
                    ImageSource source12, source21;
                    source12 = ImageSource.FromFile("AdicionaJogador.png");
                    imagemAddRemovePlayer4.Source = source12;
                    source21 = ImageSource.FromFile("Player4Cinza.png");
                    imagemPlayer4.Source = source21;
                    imagemAddRemovePlayer4.ClassId = "-";
                }
            }

            // The add/remove buttons are hidden here, which also turns off the player-image taps,
            // since those act only while the buttons are visible.
            imagemAddRemovePlayer2.IsVisible = false;
            imagemAddRemovePlayer3.IsVisible = false;
            imagemAddRemovePlayer4.IsVisible = false;

            textBlockScorePlayer1.IsVisible = true;
            textBlockScorePlayer2.IsVisible = true;
            textBlockScorePlayer3.IsVisible = true;
            textBlockScorePlayer4.IsVisible = true;

            imagemCancelaConfig.IsVisible = false;
            imagemConfirmaConfig.IsVisible = false;

            // The player count is restored separately from the flags and is not recomputed from
            // them, so the stored count and the stored flags must already agree.
            if (localSettings.GetSettings("configQtdJogadores") != null)
            {
                configQtdJogadores = int.Parse(localSettings.GetSettings("configQtdJogadores").ToString());
            }

            buttonNewGame.IsVisible = true;
            voltarDoConfig.IsVisible = true;
            buttonConfig.IsVisible = true;
        }

        /// <summary>
        /// Saves the seat, the player flags and the player count that Cancel restores.
        /// </summary>
        private void SalvaConfiguracao()
        {
            // Booleans are stored as "True" or "False" through ToString, which bool.Parse in the
            // cancel handler reads back.
            localSettings.SaveSettings("posicaoNoJogo", posicaoNoJogo.ToString());
            localSettings.SaveSettings("configPlayer2", configPlayer2.ToString());
            localSettings.SaveSettings("configPlayer3", configPlayer3.ToString());
            localSettings.SaveSettings("configPlayer4", configPlayer4.ToString());
            localSettings.SaveSettings("configQtdJogadores", configQtdJogadores.ToString());
        }

        /// <summary>
        /// Applies the edited setup. It saves the setup, resets all four scores and the game
        /// number, clears the board, and then sets up the exchange step for this device's seat. The
        /// confirmation prompt appears only for seat 1 in a game with more than one player, and
        /// answering "No" restores the setup grid and returns before anything is saved.
        /// </summary>
        private async void imagemConfirmaConfig_Tapped(object sender, EventArgs e)
        {
            bool answer;
            if (configQtdJogadores > 1 && posicaoNoJogo == 1)
            {
                // The shuffle grid is shown behind the prompt and stays up through Configurar.
                // Only the seat-1 multi-player branch below swaps the setup grid back in.
                gridConfig.IsVisible = false;
                gridEmbaralhar.IsVisible = true;

                answer = await DisplayAlert("Configuration", "Are you Sure? This configuration will take few minutes to finish!", "No", "Yes");  // if "no" returns true, if "yes" returns false

                if (answer)
                {
                    gridConfig.IsVisible = true;
                    gridEmbaralhar.IsVisible = false;
                    return;
                }

            }

            // NewGameVisiblePublish goes to "0" here and is set back to "1" only after seat 1
            // shares the game file.
            localSettings.SaveSettings("NewGameVisiblePublish", "0");
            SalvaConfiguracao();
            player1 = 0;
            player2 = 0;
            player3 = 0;
            player4 = 0;
            localSettings.SaveSettings("player1", player1.ToString()); //starting blank game
            localSettings.SaveSettings("player2", player2.ToString()); //starting blank game
            localSettings.SaveSettings("player3", player3.ToString()); //starting blank game
            localSettings.SaveSettings("player4", player4.ToString()); //starting blank game
            textBlockScorePlayer1.Text = player1.ToString();
            textBlockScorePlayer2.Text = player2.ToString();
            textBlockScorePlayer3.Text = player3.ToString();
            textBlockScorePlayer4.Text = player4.ToString();

            // The game number is reset before the label below reads it back.
            localSettings.SaveSettings("numeroJogo", "0");

            imagemAddRemovePlayer2.IsVisible = false;
            imagemAddRemovePlayer3.IsVisible = false;
            imagemAddRemovePlayer4.IsVisible = false;

            textBlockScorePlayer1.IsVisible = true;
            textBlockScorePlayer2.IsVisible = true;
            textBlockScorePlayer3.IsVisible = true;
            textBlockScorePlayer4.IsVisible = true;
            buttonConfig.IsVisible = true;

            imagemEscolhePlayer1.IsVisible = false;
            imagemEscolhePlayer2.IsVisible = false;
            imagemEscolhePlayer3.IsVisible = false;
            imagemEscolhePlayer4.IsVisible = false;

            imagemCancelaConfig.IsVisible = false;
            imagemConfirmaConfig.IsVisible = false;

            // With one player the New Game button is shown straight away. With more players it
            // stays hidden until the file exchange, or the new game, brings it back.
            if (configQtdJogadores == 1)
            {
                buttonNewGame.IsVisible = true;
            }

            // This reads the "0" saved just above, so the label always shows Game0 after a
            // confirm.
            LabelNumberGame.Text = "Game" + localSettings.GetSettings("numeroJogo").ToString();
            LabelNumberPlayer.Text = "Player" + posicaoNoJogo.ToString();

            LimparTela();
            // All four exchange flags are cleared first, so that the switch below sets exactly one
            // of them for this seat. A seat outside 1 to 4 leaves all four at "0" and all four
            // send/read buttons unchanged.
            localSettings.SaveSettings("botaoSendConfig", "0");
            localSettings.SaveSettings("botaoReceiveConfig2", "0");
            localSettings.SaveSettings("botaoReceiveConfig3", "0");
            localSettings.SaveSettings("botaoReceiveConfig4", "0");
            switch (posicaoNoJogo)
            {
                case 1:
                    if (configQtdJogadores > 1)
                    {
                        // Seat 1 with other players runs Configurar and then marks the send step
                        // as pending. A solo game skips the exchange and starts at once through
                        // buttonNewGame_Tapped.
                        Configurar();
                        localSettings.SaveSettings("botaoSendConfig", "1");
                        gridEmbaralhar.IsVisible = false;
                        gridConfig.IsVisible = true;
                        imagemSendReadPlayer1.IsVisible = true;
                    }
                    else
                    {
                        imagemSendReadPlayer1.IsVisible = false;
                        buttonNewGame_Tapped(null, null);
                    }

                    imagemSendReadPlayer2.IsVisible = false;
                    imagemSendReadPlayer3.IsVisible = false;
                    imagemSendReadPlayer4.IsVisible = false;
                    break;
                case 2:
                    // Seats 2 to 4 show only their own read button and mark that seat's receive
                    // step as pending.
                    imagemSendReadPlayer2.IsVisible = true;
                    imagemSendReadPlayer1.IsVisible = false;
                    imagemSendReadPlayer3.IsVisible = false;
                    imagemSendReadPlayer4.IsVisible = false;

                    localSettings.SaveSettings("botaoReceiveConfig2", "1");
                    break;
                case 3:
                    imagemSendReadPlayer3.IsVisible = true;
                    imagemSendReadPlayer1.IsVisible = false;
                    imagemSendReadPlayer2.IsVisible = false;
                    imagemSendReadPlayer4.IsVisible = false;

                    localSettings.SaveSettings("botaoReceiveConfig3", "1");
                    break;
                case 4:
                    imagemSendReadPlayer4.IsVisible = true;
                    imagemSendReadPlayer1.IsVisible = false;
                    imagemSendReadPlayer2.IsVisible = false;
                    imagemSendReadPlayer3.IsVisible = false;

                    localSettings.SaveSettings("botaoReceiveConfig4", "1");
                    break;
            }
        }

        /// <summary>
        /// Seat 1's send step loads the saved game file through the ISaveLoad dependency service
        /// and passes its text to the IShare service. It then shows New Game and records that New
        /// Game is visible.
        /// </summary>
        private void imagemSendReadPlayer1_Tapped(object sender, EventArgs e)
        {
            var text = DependencyService.Get<ISaveLoad>().LoadText("DominoesSOLO.txt");
            DependencyService.Get<IShare>().Share(text);

            buttonNewGame.IsVisible = true;

            localSettings.SaveSettings("NewGameVisiblePublish", "1");

        }

        /// <summary>
        /// Starts the picker on servicoPhoto and returns. Nothing is awaited and the call's result
        /// is not used here. ServicoPhoto_TextSelected is the handler in this code that takes a
        /// chosen text.
        /// </summary>
        private async void LerArquivo()
        {
            servicoPhoto.RetornaCaminhoPicker();
        }

        /// <summary>
        /// The game number is reset and the board cleared right after the picker starts, without
        /// waiting for a file to be chosen. The handlers for seats 3 and 4 below do the same.
        /// </summary>
        private void imagemSendReadPlayer2_Tapped(object sender, EventArgs e)
        {
            LerArquivo();

            localSettings.SaveSettings("numeroJogo", "0");
            LimparTela();
        }

        private void imagemSendReadPlayer3_Tapped(object sender, EventArgs e)
        {
            LerArquivo();

            localSettings.SaveSettings("numeroJogo", "0");
            LimparTela();
        }

        private void imagemSendReadPlayer4_Tapped(object sender, EventArgs e)
        {
            LerArquivo();

            localSettings.SaveSettings("numeroJogo", "0");
            LimparTela();
        }

        /// <summary>
        /// Selects the seat given by the tapped image's ClassId, which int.Parse must be able to
        /// read as a number. Seat 1 can always be chosen, and seats 2 to 4 only while that player
        /// is turned on. Any other number, or a disabled seat, leaves the images and posicaoNoJogo
        /// unchanged. The add/remove handlers call this with imagemEscolhePlayer1 as the sender, so
        /// its ClassId decides the seat that is set after a removal.
        /// </summary>
        private void imagemEscolhePlayer_Tapped(object sender, EventArgs e)
        {
            Image imagem = (Image)sender;
            int opcao = int.Parse(imagem.ClassId.ToString());
            bool podeEscolher = false;

            switch (opcao)
            {
                case 1:
                    podeEscolher = true;
                    break;
                case 2:
                    if (configPlayer2)
                    {
                        podeEscolher = true;
                    }
                    break;
                case 3:
                    if (configPlayer3)
                    {
                        podeEscolher = true;
                    }
                    break;
                case 4:
                    if (configPlayer4)
                    {
                        podeEscolher = true;
                    }
                    break;
            }

            if (podeEscolher)
            {
                ImageSource source1, source2;
                source1 = ImageSource.FromFile("BotaoRadioNaoSelecionado.png");
                imagemEscolhePlayer1.Source = source1;
                imagemEscolhePlayer2.Source = source1;
                imagemEscolhePlayer3.Source = source1;
                imagemEscolhePlayer4.Source = source1;
                source2 = ImageSource.FromFile("BotaoRadioSelecionado.png");
                imagem.Source = source2;
                posicaoNoJogo = opcao;
            }
        }

        /// <summary>
        /// Toggles player 2 only while player 3 is off. Together with the checks in the player 3
        /// and 4 handlers, this means players are added in the order 2, 3, 4 and removed in the
        /// reverse order, so the enabled players always form a run starting at player 2.
        /// </summary>
        private void imagemAddRemovePlayer2_Tapped(object sender, EventArgs e)
        {
            if (!configPlayer3)
            {
                // A ClassId that was never set counts as "", and "" is treated like "-", so the
                // first tap adds the player.
                if (imagemAddRemovePlayer2.ClassId == null)
                {
                    imagemAddRemovePlayer2.ClassId = "";
                }
                if (imagemAddRemovePlayer2.ClassId.ToString() == "" || imagemAddRemovePlayer2.ClassId.ToString() == "-")
                {
                    ImageSource source1, source2;
                    source1 = ImageSource.FromFile("RemoveJogador.png");
                    imagemAddRemovePlayer2.Source = source1;
                    source2 = ImageSource.FromFile("Player2Azul.png");
                    imagemPlayer2.Source = source2;
                    imagemAddRemovePlayer2.ClassId = "+";
                    // configQtdJogadores is changed only in these toggles and the cancel restore,
                    // one step per tap, so it stays in step with the number of enabled flags only
                    // if every change goes through them.
                    configQtdJogadores++;
                    configPlayer2 = true;
                }
                else
                {
                    ImageSource source11, source21;
                    source11 = ImageSource.FromFile("AdicionaJogador.png");
                    imagemAddRemovePlayer2.Source = source11;
                    source21 = ImageSource.FromFile("Player2Cinza.png");
                    imagemPlayer2.Source = source21;
                    imagemAddRemovePlayer2.ClassId = "-";
                    configQtdJogadores--;
                    configPlayer2 = false;
                    // After a removal the seat selection is recomputed from imagemEscolhePlayer1,
                    // so a seat that belonged to the removed player cannot stay selected.
                    imagemEscolhePlayer_Tapped(imagemEscolhePlayer1, null);
                }
            }
        }

        private void imagemAddRemovePlayer3_Tapped(object sender, EventArgs e)
        {
            // Player 3 can change only while player 2 is on and player 4 is off.
            if (configPlayer2 && !configPlayer4)
            {
                if (imagemAddRemovePlayer3.ClassId == null)
                {
                    imagemAddRemovePlayer3.ClassId = "";
                }
                if (imagemAddRemovePlayer3.ClassId.ToString() == "" || imagemAddRemovePlayer3.ClassId.ToString() == "-")
                {
                    ImageSource source1, source2;
                    source1 = ImageSource.FromFile("RemoveJogador.png");
                    imagemAddRemovePlayer3.Source = source1;
                    source2 = ImageSource.FromFile("Player3Azul.png");
                    imagemPlayer3.Source = source2;
                    imagemAddRemovePlayer3.ClassId = "+";
                    configQtdJogadores++;
                    configPlayer3 = true;
                }
                else
                {
                    ImageSource source11, source21;
                    source11 = ImageSource.FromFile("AdicionaJogador.png");
                    imagemAddRemovePlayer3.Source = source11;
                    source21 = ImageSource.FromFile("Player3Cinza.png");
                    imagemPlayer3.Source = source21;
                    imagemAddRemovePlayer3.ClassId = "-";
                    configQtdJogadores--;
                    configPlayer3 = false;
                    imagemEscolhePlayer_Tapped(imagemEscolhePlayer1, null);
                }
            }
        }

        private void imagemAddRemovePlayer4_Tapped(object sender, EventArgs e)
        {
            // Here the null ClassId is normalised before the guard is checked, unlike the player 2
            // and 3 handlers. Player 4 can change only while player 3 is on.
            if (imagemAddRemovePlayer4.ClassId == null)
            {
                imagemAddRemovePlayer4.ClassId = "";
            }
            if (configPlayer3)
            {
                if (imagemAddRemovePlayer4.ClassId.ToString() == "" || imagemAddRemovePlayer4.ClassId.ToString() == "-")
                {
                    ImageSource source1, source2;
                    source1 = ImageSource.FromFile("RemoveJogador.png");
                    imagemAddRemovePlayer4.Source = source1;
                    source2 = ImageSource.FromFile("Player4Azul.png");
                    imagemPlayer4.Source = source2;
                    imagemAddRemovePlayer4.ClassId = "+";
                    configQtdJogadores++;
                    configPlayer4 = true;
                }
                else
                {
                    ImageSource source11, source21;
                    source11 = ImageSource.FromFile("AdicionaJogador.png");
                    imagemAddRemovePlayer4.Source = source11;
                    source21 = ImageSource.FromFile("Player4Cinza.png");
                    imagemPlayer4.Source = source21;
                    imagemAddRemovePlayer4.ClassId = "-";
                    configQtdJogadores--;
                    configPlayer4 = false;
                    imagemEscolhePlayer_Tapped(imagemEscolhePlayer1, null);
                }
            }
        }

        /// <summary>
        /// Resets the board for a new or loaded game. It clears every board image, shows the first
        /// 7 of the 28 main-grid columns and the first 21 of the 28 gridMorto columns, resets the
        /// random-tile lists to "0", and stores "terminado" as "0". The grids need at least 28
        /// column definitions, listaPedrasRandomicas, listaMorto and listaPedras need at least 28
        /// entries, and listaPedrasTabuleiroRandomicas needs at least 55, or the indexing throws.
        /// </summary>
        private void LimparTela()
        {
            //Limpa a tela para carregar o jogo;
            foreach (Image imagem in listaPedrasTabuleiro)
            {
                imagem.Source = null;
                imagem.ClassId = null;
            }
            var tamAbsolutoBrancas = new GridLength(1, GridUnitType.Star);
            for (int i = 0; i < 7; i++)
            {
                // One star unit per visible column splits the width evenly, so the 7 shown columns
                // each get a seventh. Zero width hides the rest while keeping their definitions in
                // place for later use.
                gridPedrasPrincipal.ColumnDefinitions[i].Width = tamAbsolutoBrancas;
            }
            for (int i = 7; i < 28; i++)
            {
                gridPedrasPrincipal.ColumnDefinitions[i].Width = new GridLength(0);
            }

            //Limpa a lista de pedras randômicas;
            for (int indice = 0; indice < 28; indice++)
            {
                listaPedrasRandomicas[indice] = "0";
            }

            //esvazia lista de pedras randomicas tabuleiro;
            for (int indice = 0; indice < 55; indice++)
            {
                listaPedrasTabuleiroRandomicas[indice] = "0";
            }

            for (int i = 0; i < 21; i++)
            {
                gridMorto.ColumnDefinitions[i].Width = tamAbsolutoBrancas;
            }
            for (int i = 21; i < 28; i++)
            {
                gridMorto.ColumnDefinitions[i].Width = new GridLength(0);
            }
            for (int indice = 0; indice < 28; indice++)
            {
                listaMorto[indice].Source = null;
                // Out-of-play slots get ClassId "0", while board images get null. Code that reads
                // these markers has to expect both values.
                listaMorto[indice].ClassId = "0";
            }

            for (int indice = 0; indice < 28; indice++)
            {
                listaPedras[indice].Source = null;
            }

            localSettings.SaveSettings("terminado", "0");
        }

        /// <summary>
        /// Handles a chosen text. It stores the text as the game file, hides the read buttons,
        /// starts a new game, and clears every exchange flag. The empty catch swallows a failure at
        /// any step, and the steps after it are skipped. If the save throws, for example, the new
        /// game is not started and the flags keep their values.
        /// </summary>
        private void ServicoPhoto_TextSelected(object sender, TextEventArgs e)
        {
            try
            {
                string texto = e.Texto;
                DependencyService.Get<ISaveLoad>().SaveText("DominoesSOLO.txt", texto);

                imagemSendReadPlayer2.IsVisible = false;
                imagemSendReadPlayer3.IsVisible = false;
                imagemSendReadPlayer4.IsVisible = false;

                buttonNewGame_Tapped(null, null);

                localSettings.SaveSettings("botaoReceiveConfig2", "0");
                localSettings.SaveSettings("botaoReceiveConfig3", "0");
                localSettings.SaveSettings("botaoReceiveConfig4", "0");
                localSettings.SaveSettings("botaoSendConfig", "0");
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// A tap on a player image works as a tap on that player's add/remove button, but only
        /// while the button is visible, which limits it to setup. The same applies to players 3 and
        /// 4 below.
        /// </summary>
        private void ImagemPlayer2Tap_Tapped(object sender, EventArgs e)
        {
            if (imagemAddRemovePlayer2.IsVisible)
            {
                imagemAddRemovePlayer2_Tapped(null, null);
            }
        }

        private void ImagemPlayer3Tap_Tapped(object sender, EventArgs e)
        {
            if (imagemAddRemovePlayer3.IsVisible)
            {
                imagemAddRemovePlayer3_Tapped(null, null);
            }
        }

        private void ImagemPlayer4Tap_Tapped(object sender, EventArgs e)
        {
            if (imagemAddRemovePlayer4.IsVisible)
            {
                imagemAddRemovePlayer4_Tapped(null, null);
            }
        }

        /// <summary>
        /// Undoes the last move after a prompt. It rebuilds the board from the "2" snapshot
        /// settings, puts the undone tile back into listaFinalPedrasSelecionadas, repairs the
        /// out-of-play pieces when needed, and copies the snapshot move history and current player
        /// into the live settings and text boxes. Answering "No" makes the alert return true and
        /// leaves everything unchanged.
        /// </summary>
        private async void imageRepairTap_Tapped(object sender, EventArgs e)
        {
            bool answer = await DisplayAlert("Repair", "Are you sure?", "No", "Yes");  // if "no" returns true, if "yes" returns false
            if (answer)
            {
                return;
            }

            imageRepair.IsVisible = false;
            localSettings.SaveSettings("imageRepair", "0");

            // Each confirmed repair adds one to contadorTentativasErradas.
            contadorTentativasErradas++;

            // The board is rebuilt, and the undone tile counted as unplayed again, only when the
            // last move text does not start with "0". Substring throws if that text is empty.
            if (textBoxJogada1.Text.Substring(0, 1) != "0")
            {
                ReparaParcial();
                // numeroUltimaPedra is one-based, so a stored "5" restores index 4 from the second
                // list. The result is saved joined with ';'.
                int pedraDesfeita = int.Parse(localSettings.GetSettings("numeroUltimaPedra")) - 1;
                listaFinalPedrasSelecionadas[pedraDesfeita] = listaFinalPedrasSelecionadas2[pedraDesfeita];
                localSettings.SaveSettings("listaFinalPedrasSelecionadas", string.Join(";", listaFinalPedrasSelecionadas));
            }

            // The out-of-play pieces are repaired only with fewer than 4 players. The piece of the
            // move being undone must appear in the ';' list for ReparaMorto to run.
            if (configQtdJogadores < 4)
            {

                //Repara Morto;      
                string numeroUltimaPedra = "";
                if (localSettings.GetSettings("numeroUltimaPedra") != null)
                {
                    numeroUltimaPedra = localSettings.GetSettings("numeroUltimaPedra").ToString();
                }

                // Example: with pedrasNoMorto2 "3;7;12" and numeroUltimaPedra "7", the match calls
                // ReparaMorto and moves the previous tile number into numeroUltimaPedra. An empty
                // numeroUltimaPedra never matches, because empty entries are skipped.
                string pedrasNoMorto2 = localSettings.GetSettings("pedrasNoMorto2").ToString();
                if (pedrasNoMorto2 != "")
                {
                    string[] pedras = pedrasNoMorto2.Split(';');
                    foreach (string pedra in pedras)
                    {
                        if (pedra == numeroUltimaPedra && pedra != "")
                        {
                            ReparaMorto();
                            localSettings.SaveSettings("numeroUltimaPedra", localSettings.GetSettings("numeroPenultimaPedra"));
                            break;
                        }
                    }
                }
            }

            // Each snapshot value ending in "2" is copied both to its text box and to the matching
            // live key, so later reads of the live keys see the undone state.
            if (localSettings.GetSettings("numUltimaJogada2") != null)
            {
                textBoxJogada1.Text = localSettings.GetSettings("numUltimaJogada2").ToString();
                localSettings.SaveSettings("numUltimaJogada", localSettings.GetSettings("numUltimaJogada2").ToString());
            }
            if (localSettings.GetSettings("numPenultimaJogada2") != null)
            {
                textBoxJogada1Penultima.Text = localSettings.GetSettings("numPenultimaJogada2").ToString();
                localSettings.SaveSettings("numPenultimaJogada", localSettings.GetSettings("numPenultimaJogada2").ToString());
            }
            if (localSettings.GetSettings("numAntePenultimaJogada2") != null)
            {
                textBoxJogada1AntePenultima.Text = localSettings.GetSettings("numAntePenultimaJogada2").ToString();
                localSettings.SaveSettings("numAntePenultimaJogada", localSettings.GetSettings("numAntePenultimaJogada2").ToString());
            }
            if (localSettings.GetSettings("jogadorDaVez2") != null)
            {
                // The turn value picks the map image. Any value other than 1 to 4 leaves the file
                // name empty.
                jogadorDaVez = int.Parse(localSettings.GetSettings("jogadorDaVez2").ToString());

                string jogadorConfere = "";
                switch (jogadorDaVez)
                {
                    case 1:
                        jogadorConfere = "MapaPlayers1.png";
                        break;
                    case 2:
                        jogadorConfere = "MapaPlayers2.png";
                        break;
                    case 3:
                        jogadorConfere = "MapaPlayers3.png";
                        break;
                    case 4:
                        jogadorConfere = "MapaPlayers4.png";
                        break;
                }

                ButtonMapaPlayers.Source = ImageSource.FromFile(jogadorConfere);
                localSettings.SaveSettings("jogadorDaVez", localSettings.GetSettings("jogadorDaVez2"));
            }

            // The box and button for confirming another player's move are shown only when it is
            // not this device's turn.
            if (posicaoNoJogo == jogadorDaVez)
            {
                textBoxJogada2.IsVisible = false;
                confirmarJogadaOutros.IsVisible = false;
            }
            else
            {
                textBoxJogada2.IsVisible = true;
                confirmarJogadaOutros.IsVisible = true;
            }
        }

        /// <summary>
        /// Rebuilds the board from the "2" snapshot settings, or from the live ones when copia is
        /// "" (a restart).
        /// </summary>
        private void ReparaParcial(string copia = "2")
        {
                //Reparar pedras no tabuleiro;
            foreach (Image imagem in listaPedrasTabuleiro)
            {
                imagem.Source = null;
                imagem.ClassId = null;
            }

            // Entries are separated by ';' and each entry is "name,index". For example, "12,5"
            // shows 12.png on listaPedrasTabuleiro[5]. An entry with an empty name, such as the
            // one after a trailing ';', is skipped. With copia "" the read and the write-back
            // below use the same key, so the setting is left unchanged.
            string pedrasNoTabuleiro = localSettings.GetSettings("pedrasNoTabuleiro" + copia).ToString();
            if (pedrasNoTabuleiro != "")
            {
                string[] pedras = pedrasNoTabuleiro.Split(';');
                foreach (string pedra in pedras)
                {
                    string[] partes = pedra.Split(',');
                    if (partes[0] != "")
                    {
                        ImageSource source3 = ImageSource.FromFile(partes[0] + ".png");
                        listaPedrasTabuleiro[int.Parse(partes[1])].Source = source3;
                    }
                }
            }
            localSettings.SaveSettings("pedrasNoTabuleiro", localSettings.GetSettings("pedrasNoTabuleiro" + copia));

            //Reparar vagas no tabuleiro;
            string vagasNoTabuleiro = localSettings.GetSettings("vagasNoTabuleiro" + copia).ToString();
            // Free slots are separated by ':' and each slot is "name,index,classId". An index of
            // "F" means the slot is not placed and is skipped. For example, "A,3,x" shows
            // APosicao.png at index 3 and sets its ClassId to "x".
            if (vagasNoTabuleiro != "")
            {
                string[] listaVagas = vagasNoTabuleiro.Split(':');
                foreach (string vaga in listaVagas)
                {
                    string[] listaVaga = vaga.Split(',');
                    ImageSource source2;
                    if (listaVaga[1] != "F")
                    {
                        source2 = ImageSource.FromFile(listaVaga[0] + "Posicao.png");
                        listaPedrasTabuleiro[int.Parse(listaVaga[1])].Source = source2;
                        listaPedrasTabuleiro[int.Parse(listaVaga[1])].ClassId = listaVaga[2];
                    }
                }
            }
            localSettings.SaveSettings("vagasNoTabuleiro", localSettings.GetSettings("vagasNoTabuleiro" + copia));
        }

        /// <summary>
        /// Builds listaCaracteres, a dictionary from single symbols to the strings they stand for,
        /// and listaValoresCaracteres, the 24 symbols in a fixed order. listaValoresCaracteres2
        /// gets the same symbols rotated left by configuracaoAtual. listaCaracteresLixo gets the 23
        /// capital letters that are not keys in the dictionary. The dictionary is rebuilt on each
        /// call, but the three lists are only appended to, so a second call would leave every list
        /// entry in them twice.
        /// </summary>
        private void TabelaCaracteres()
        {

            // inicializar dicionário de caracteres;
            listaCaracteres = new Dictionary<string, string>();
            listaCaracteres.Add("!", "config");
            listaCaracteres.Add("}", " num=");
            listaCaracteres.Add(",", "'");
            listaCaracteres.Add("#", "0");
            listaCaracteres.Add("$", "1");
            listaCaracteres.Add("%", "2");
            listaCaracteres.Add("&", "3");
            listaCaracteres.Add("*", "4");
            listaCaracteres.Add("(", "5");
            listaCaracteres.Add(")", "6");
            listaCaracteres.Add("]", "7");
            listaCaracteres.Add("{", "8");
            listaCaracteres.Add("F", "9");

            listaCaracteres.Add(":", "/");
            listaCaracteres.Add("@", "jogo");

            listaCaracteres.Add(";", " rnd=");
            listaCaracteres.Add("[", "player");
            listaCaracteres.Add("?", "morto");
            listaCaracteres.Add("+", "tabuleiro");
            listaCaracteres.Add("-", "miniPedras");
            listaCaracteres.Add("|", "npmp ");
            listaCaracteres.Add("W", ">");
            listaCaracteres.Add("X", "<");
            listaCaracteres.Add(".", "p");

            //inicializar lista de valores
            listaValoresCaracteres.Add("!");
            listaValoresCaracteres.Add("}");
            listaValoresCaracteres.Add(",");

            listaValoresCaracteres.Add("#");
            listaValoresCaracteres.Add("$");
            listaValoresCaracteres.Add("%");
            listaValoresCaracteres.Add("&");
            listaValoresCaracteres.Add("*");
            listaValoresCaracteres.Add("(");
            listaValoresCaracteres.Add(")");
            listaValoresCaracteres.Add("]");
            listaValoresCaracteres.Add("{");
            listaValoresCaracteres.Add("F");

            listaValoresCaracteres.Add(":");
            listaValoresCaracteres.Add("@");
            listaValoresCaracteres.Add(";");
            listaValoresCaracteres.Add("[");
            listaValoresCaracteres.Add("?");
            listaValoresCaracteres.Add("+");
            listaValoresCaracteres.Add("-");
            listaValoresCaracteres.Add("|");
            listaValoresCaracteres.Add("W");
            listaValoresCaracteres.Add("X");
            listaValoresCaracteres.Add(".");

            //Configura string de carateres principal;
            for (int i = configuracaoAtual; i < 24; i++)
            {
                listaValoresCaracteres2.Add(listaValoresCaracteres[i]);
            }

            if (configuracaoAtual > 0)
            {
                for (int i = 0; i < configuracaoAtual; i++)
                {
                    listaValoresCaracteres2.Add(listaValoresCaracteres[i]);
                }
            }

            // F, W and X are left out because they are already keys in the dictionary.
            listaCaracteresLixo.Add("A");
            listaCaracteresLixo.Add("B");
            listaCaracteresLixo.Add("C");
            listaCaracteresLixo.Add("D");
            listaCaracteresLixo.Add("E");
            listaCaracteresLixo.Add("G");
            listaCaracteresLixo.Add("H");
            listaCaracteresLixo.Add("I");
            listaCaracteresLixo.Add("J");
            listaCaracteresLixo.Add("K");
            listaCaracteresLixo.Add("L");
            listaCaracteresLixo.Add("M");
            listaCaracteresLixo.Add("N");
            listaCaracteresLixo.Add("O");
            listaCaracteresLixo.Add("P");
            listaCaracteresLixo.Add("Q");
            listaCaracteresLixo.Add("R");
            listaCaracteresLixo.Add("S");
            listaCaracteresLixo.Add("T");
            listaCaracteresLixo.Add("U");
            listaCaracteresLixo.Add("V");
            listaCaracteresLixo.Add("Y");
            listaCaracteresLixo.Add("Z");
        }

        /// <summary>
        /// Speaks back recognised text through servicoSpeech, except an empty result or the exact
        /// no-recognition message.
        /// </summary>
        private void ServicoSpeech_SpeechToText(object sender, SpeechEventArgs e)
        {
            if (e.Texto != "" && e.Texto != "No speech was recognised")
            {
                servicoSpeech.Falar(e.Texto);
            }
        }
    }
}
