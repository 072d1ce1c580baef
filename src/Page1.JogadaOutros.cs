using System;
using System.Collections.Generic;
using System.Linq;

using System.Runtime.CompilerServices;

using Xamarin.Forms;

namespace CalraNex
{
	public partial class Page1 : ContentPage
	{
		//--------------------------------------------------------------------------------------------------PONTOS DE INTERROGAÇÃO
		private async void confirmarJogadaOutros_Tapped(System.Object sender, EventArgs e)
		{
			bool playerPasseiEFechouJogo = false;
			int qtdPedrasMorto = CalculaQtdMorto();
			if(contadorTentativasErradas > 2)
			{
				ExibeVideo();
			}
			if (textBoxJogada2.Text.Trim() == textBoxJogada1.Text)
			{
				DependencyService.Get<IAudio>().PlayAudioFile("Error.wav");
				contadorTentativasErradas++;
				textBoxJogada2.Text = "";
				return;
			}
			string minhaJogada = textBoxJogada2.Text.Trim();
			// A "W" or "B" in front of the move does not count towards its three characters.
			if (textBoxJogada2.Text.Trim().TrimStart('W', 'w', 'B', 'b').Length < 3)
			{
				DependencyService.Get<IAudio>().PlayAudioFile("Error.wav");
				contadorTentativasErradas++;
				textBoxJogada2.Text = "";
				return;
			}
			if (textBoxJogada2.Text.Trim().Substring(0, 1).ToUpper() == "W")
			{
				minhaJogada = textBoxJogada2.Text.Trim().Substring(1);
				ganhou = 1;
			}
			if (textBoxJogada2.Text.Trim().Substring(0, 1).ToUpper() == "B")
			{
				minhaJogada = textBoxJogada2.Text.Trim().Substring(1);
				fechou = 1;
			}
			string fakeMiniPedra = "";

			//Jogada composta, mais de um numero separado por segunda virgula
			bool jogadaComposta = false;

			// A five-character move starting with "0" (six when a repeated pass adds a "0") means
			// tiles were bought from the boneyard; when the boneyard is already empty it is taken
			// as a compound move where the player passed, so no tile number is looked up later.
			if ((minhaJogada.Length == 5 || minhaJogada.Length == 6) && textBoxJogada2.Text.Trim().Substring(0, 1) == "0")
			{
				fakeMiniPedra = minhaJogada.Substring(3);

				if (qtdPedrasMorto == 0)
				{
					//M1,6,2,3,5,499 - A ultima pedra é de morto, você comprou (M1) adicionou o 6,2 e ePassou. Virou o 3 de morto e continuei com o 5,499
					//textBoxJogada1 = 2,3
					jogadaComposta = true;
				}
			}

			if (minhaJogada.Length == 4)
			{
				fakeMiniPedra = minhaJogada.Substring(0, 2);
				if (textBoxJogada2.Text.Trim().Substring(0, 1) == "0")
				{
					//6,2,599 - A ultima pedra é de morto, você adicionou o 6,2 e depois virou o 5,599
					fakeMiniPedra = minhaJogada.Substring(3);
				}
			}
			if (minhaJogada.Length == 3)
			{
				fakeMiniPedra = minhaJogada.Substring(0, 1);
			}
			if (minhaJogada.Length == 2)
			{
				fakeMiniPedra = minhaJogada.Substring(1);
			}
			string fakeMiniPedraSemZero = "";
			// Moves starting with "0" never use fakeMiniPedraSemZero; for other moves it is the
			// two characters that identify the tile on the board, taken after the one- or
			// two-character tile code.
			if (textBoxJogada2.Text.Trim().Substring(0, 1) != "0")
			{
				if (fakeMiniPedra.Length == 1)
				{
					fakeMiniPedraSemZero = minhaJogada.Substring(1, 2);
				}
				else
				{
					fakeMiniPedraSemZero = minhaJogada.Substring(2, 2);
				}
			}

			//Para descobrir o indexOf da jogada que o player ta informando para posteriormente consultar a posição no tabuleiro
			string numeroPedra = "";
			//Para descobrir a parte miniPedra para atualizar o morto
			string chaveMiniPedra = "";
			if (!jogadaComposta)
			{
				// If several entries share the same value, the last match wins, because the loop
				// keeps overwriting the key.
				foreach (KeyValuePair<string, string> pedra in listaMiniPedras.Where(p => p.Value == fakeMiniPedra))
				{
					chaveMiniPedra = pedra.Key;
				}
				//Pode ter pedra que não tem no tabuleiro porque a posição de cobrir ela não existe, errado
				if (chaveMiniPedra == "")
				{
					contadorTentativasErradas++;
					textBoxJogada2.Text = "";
					return;


				}
				// Characters 1 and 2 of the key hold the tile number; when the second is "H" or
				// "V" the number has only one digit.
				string horizontalOuVertical = chaveMiniPedra.Substring(1, 2);
				if (horizontalOuVertical.Substring(1, 1) == "H" || horizontalOuVertical.Substring(1, 1) == "V")
				{
					numeroPedra = horizontalOuVertical.Substring(0, 1);
				}
				else
				{
					numeroPedra = horizontalOuVertical;
				}
			}
			else
			{
				//Jogador passou a sua vez então não tem que tentar descobrir o númeroPedra (que é o vagas.indexOf/listaFinalPedrasSelecionadas/Morto)
				playerPasseiEFechouJogo = true;
			}

			int vaga1de2 = 0;
			int vaga2de2 = 0;

			// This branch handles a boneyard purchase: it checks the purchase, updates the
			// boneyard, passes the turn and returns without placing a tile.
			if (textBoxJogada2.Text.Substring(0, 1) == "0")
			{
				string codigoVaga1Digitado = textBoxJogada2.Text.Trim().Substring(1, 2);

				// "vagasNoTabuleiro" holds two open ends as
				// "kind,position,number:kind,position,number"; here the position of the first end
				// picks the board slot the bought tile must match. A position of "F" is the last
				// slot of its arm, 27 for the first end and 54 for the second.
				string posicaoVaga1 = localSettings.GetSettings("vagasNoTabuleiro").ToString().Split(':')[0].Split(',')[1];
				int indiceVaga1 = posicaoVaga1 == "F" ? 27 : Int32.Parse(posicaoVaga1);
				string codigoVaga1 = listaPedrasTabuleiroRandomicas[indiceVaga1];
				// Board numbers may be stored as one digit, so they are padded to two digits
				// before comparing with the two characters typed after the leading "0".
				if (codigoVaga1.Length == 1)
				{
					codigoVaga1 = "0" + codigoVaga1;
				}
				if (codigoVaga1Digitado != codigoVaga1)
				{
					DependencyService.Get<IAudio>().PlayAudioFile("Error.wav");
					contadorTentativasErradas++;
					textBoxJogada2.Text = "";
					return;
				}

				//.10 - Se comprou num morto 2x é assim 0,10,0,85672 e passou a pedra no tabuleiro, tenho que deixar o labelEspecialjogada em branco
				//o labelspecialjogada até pode ficar em branco se comprou morto 1 vez
				if (jogadaComposta)
				{
					string codigoVaga2Digitado = textBoxJogada2.Text.Trim().Substring(3, 2);
					// A compound move also checks the second open end, whose position comes from
					// the part after the ":" in "vagasNoTabuleiro".
					string posicaoVaga2 = localSettings.GetSettings("vagasNoTabuleiro").ToString().Split(':')[1].Split(',')[1];
					int indiceVaga2 = posicaoVaga2 == "F" ? 54 : Int32.Parse(posicaoVaga2);
					string codigoVaga2 = listaPedrasTabuleiroRandomicas[indiceVaga2];
					if (codigoVaga2.Length == 1)
					{
						codigoVaga2 = "0" + codigoVaga2;
					}
					if (codigoVaga2Digitado != codigoVaga2)
					{
						DependencyService.Get<IAudio>().PlayAudioFile("Error.wav");
						contadorTentativasErradas++;
						textBoxJogada2.Text = "";
						return;
					}
				}

				if (!jogadaComposta)
				{
					//Tenta descobrir o indexOf da jogada que o player ta informando para posteriormente consultar a posição no tabuleiro
					foreach (KeyValuePair<string, string> pedra in listaNumeroPedraEFakeNumeroPedra.Where(p => p.Value == fakeMiniPedra))
					{
						numeroPedra = pedra.Key;
					}
					//Pode ter pedra que não tem no tabuleiro porque a posição de cobrir ela não existe, errado
					if (numeroPedra == "")
					{
						DependencyService.Get<IAudio>().PlayAudioFile("Error.wav");
						contadorTentativasErradas++;
						textBoxJogada2.Text = "";
						return;


					}

					if (!playerPasseiEFechouJogo)
					{
						qtdPedrasMorto = AtualizaMorto(numeroPedra);
					}
				}
				// The tile numbers are shifted only once the move is taken; a compound move
				// records "".
				if (localSettings.GetSettings("numeroUltimaPedra") != null)
				{
					localSettings.SaveSettings("numeroPenultimaPedra", localSettings.GetSettings("numeroUltimaPedra").ToString());
				}
				localSettings.SaveSettings("numeroUltimaPedra", numeroPedra.ToString());
				//Finaliza processo do player que ta atualmente jogando e chama a próxima pessoa
				naoFalar = true;
				// Turns wrap after the last configured player, so with 4 players player 4 is
				// followed by player 1.
				jogadorDaVez++;
				if (jogadorDaVez > configQtdJogadores)
				{
					jogadorDaVez = 1;
				}

				string imagemPlayer = "";
				switch (jogadorDaVez)
				{
					case 1:
						imagemPlayer = "MapaPlayers1.png";
						break;
					case 2:
						imagemPlayer = "MapaPlayers2.png";
						break;
					case 3:
						imagemPlayer = "MapaPlayers3.png";
						break;
					case 4:
						imagemPlayer = "MapaPlayers4.png";
						break;
				}
				ImageSource source = ImageSource.FromFile(imagemPlayer);
				ButtonMapaPlayers.Source = source;
				imagemPassei.IsVisible = false;
				localSettings.SaveSettings("botaoPassou", "0");

				qtdPedraMortoComprada = 0;
				numeroPedraMortoAoPassar = "";
				localSettings.SaveSettings("qtdPedraMortoComprada", "0");
				localSettings.SaveSettings("numeroPedraMortoAoPassar", "");

				// The move history is shifted oldest first (ante-penultimate, then penultimate,
				// then last); reversing the order would overwrite a value before it is copied.
				if (localSettings.GetSettings("numPenultimaJogada") != null)
				{
					if (localSettings.GetSettings("numAntePenultimaJogada") != null)
					{
						localSettings.SaveSettings("numAntePenultimaJogada2", localSettings.GetSettings("numAntePenultimaJogada"));
					}
					localSettings.SaveSettings("numAntePenultimaJogada", localSettings.GetSettings("numPenultimaJogada").ToString());
				}
				if (localSettings.GetSettings("numUltimaJogada") != null)
				{
					if (localSettings.GetSettings("numPenultimaJogada") != null)
					{
						localSettings.SaveSettings("numPenultimaJogada2", localSettings.GetSettings("numPenultimaJogada"));
					}
					localSettings.SaveSettings("numPenultimaJogada", localSettings.GetSettings("numUltimaJogada").ToString());
					localSettings.SaveSettings("numUltimaJogada2", localSettings.GetSettings("numUltimaJogada"));
				}
				localSettings.SaveSettings("numUltimaJogada", textBoxJogada2.Text.Trim());
				textBoxJogada1.Text = localSettings.GetSettings("numUltimaJogada").ToString();
				if (localSettings.GetSettings("numPenultimaJogada") != null)
				{
					textBoxJogada1Penultima.Text = localSettings.GetSettings("numPenultimaJogada").ToString();
				}
				if (localSettings.GetSettings("numAntePenultimaJogada") != null)
				{
					textBoxJogada1AntePenultima.Text = localSettings.GetSettings("numAntePenultimaJogada").ToString();
				}

				localSettings.SaveSettings("jogadorDaVez2", localSettings.GetSettings("jogadorDaVez"));
				localSettings.SaveSettings("jogadorDaVez", jogadorDaVez.ToString());
				textBoxJogada2.Text = "";
				// The input box is shown only while another player has the turn; on the local
				// player's own turn it is hidden.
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
				imageRepair.IsVisible = true;
				localSettings.SaveSettings("imageRepair", "1");

				string[] posicoesVagas = localSettings.GetSettings("vagasNoTabuleiro").ToString().Split(':');
				string[] posicoesVagasDetalhadasVaga1 = posicoesVagas[0].Split(',');
				string[] posicoesVagasDetalhadasVaga2 = posicoesVagas[1].Split(',');
				vaga1de2 = Int32.Parse(posicoesVagasDetalhadasVaga1[2]);
				vaga2de2 = Int32.Parse(posicoesVagasDetalhadasVaga2[2]);
				// Both open-end numbers are read again after the turn changes, so the pass check
				// sees the current board ends.
				CheckIfPassFinalConfirmarJogadaOutros(vaga1de2, vaga2de2, qtdPedrasMorto);
				return;
			}

			//Descobrir no tabuleiro atual onde a pedra jogada corresponde e inserir ela na posição correta

			int indexOfPedrasTabuleiroRandomicas = listaPedrasTabuleiroRandomicas.IndexOf(fakeMiniPedraSemZero);
			// The tile must match a board slot; -1 means the typed tile cannot go anywhere and the
			// move is rejected.
			if (indexOfPedrasTabuleiroRandomicas == -1)
			{
				DependencyService.Get<IAudio>().PlayAudioFile("Error.wav");
				contadorTentativasErradas++;
				textBoxJogada2.Text = "";
				return;
			}

			string textMinhaJogada = textBoxJogada2.Text.Trim();
			Image imagem = listaPedrasTabuleiro[indexOfPedrasTabuleiroRandomicas];
			string tagImagem = imagem.ClassId;
			// The last two characters of the selected key are the two pip values used to match the
			// open ends.
			int qtdCaractere = chaveMiniPedra.Length - 2;
			string textoAdicionarNoClassIdCarregado = chaveMiniPedra.Substring(qtdCaractere);

			if (ganhou == 1)
			{
				textBoxJogada2.Text = "";
			}
			// Index 0 is the opening tile; every other index must connect to one of the two open
			// ends.
			if (indexOfPedrasTabuleiroRandomicas != 0) //NÃO É IGREJA
			{
				string posicionamentoAlternativa = "";
				int numeroVaga1 = 0;
				int numeroVaga2 = 0;
				if (tagImagem != null)
				{
					string getFirstNumber = textoAdicionarNoClassIdCarregado.Substring(0, 1);
					string getSecondNumber = textoAdicionarNoClassIdCarregado.Substring(1, 1);

					String[] ladosDasVagas = localSettings.GetSettings("vagasNoTabuleiro").ToString().Split(':');
					String[] vaga1Dados = ladosDasVagas[0].Split(',');
					String[] vaga2Dados = ladosDasVagas[1].Split(',');

					numeroVaga1 = Int32.Parse(vaga1Dados[2]);
					numeroVaga2 = Int32.Parse(vaga2Dados[2]);

					// At least one of the tile's pip values must equal the number at one of the
					// open ends, otherwise the move is rejected.
					if (getSecondNumber != numeroVaga1.ToString() && getSecondNumber != numeroVaga2.ToString() && getFirstNumber != numeroVaga1.ToString() && getFirstNumber != numeroVaga2.ToString())
					{
						DependencyService.Get<IAudio>().PlayAudioFile("Error.wav");
						contadorTentativasErradas++;
						textBoxJogada2.Text = "";
						return;
					}

					//QuadradoVira - PH 1 de 54,43,3:PV 2 de 54,3 - PH,phEsquerda,phMeio,phDireita,pv1,pv2

					ImageSource source;
					int indexImage = listaPedrasTabuleiro.IndexOf(imagem); //52 VP
					int indexNextImage = indexImage == 27 ? 55 : listaPedrasTabuleiro.IndexOf(imagem) + 1; //53 PH - Será o próximo PH/PH F vira PV 1,2 que descerá espelhado PH em cima de PV 1,2
					// The board has 55 slots (0 to 54), and slots 27 and 54 end the two arms, so
					// the slot after either one is never touched (55 stands for none after 27).
					if (indexNextImage < 55)
					{
						String orientacaoProxima = listaPedrasTabuleiro[indexNextImage].StyleId.Substring(1, 1);
						if (orientacaoProxima == "H")
						{
							source = ImageSource.FromFile("PHPosicao.png");
							posicionamentoAlternativa = "PH";
						}
						else
						{
							source = ImageSource.FromFile("PVPosicao.png");
							posicionamentoAlternativa = "PV";
						}
						listaPedrasTabuleiro[indexNextImage].Source = source;
					}
					string pedraNaOrdem = getFirstNumber + getSecondNumber; //F
					string pedraInvertida = getSecondNumber + getFirstNumber; //N
					string outroNumeroNaOrdem = "";
					string outroNumeroInvertida = "";
					// The half that touches the open end is kept, and the other half becomes the
					// new open number on the next slot.
					if (pedraNaOrdem.Substring(1, 1) == tagImagem)
					{
						if (indexNextImage < 55)
						{
							outroNumeroNaOrdem = pedraNaOrdem.Substring(0, 1);
							listaPedrasTabuleiro[indexNextImage].ClassId = outroNumeroNaOrdem;
						}
					}
					else
					{
						if (indexNextImage < 55)
						{
							outroNumeroInvertida = pedraInvertida.Substring(0, 1);
							listaPedrasTabuleiro[indexNextImage].ClassId = outroNumeroInvertida;
						}
					}

					ImageSource source2 = ImageSource.FromFile(chaveMiniPedra + ".png");
					imagem.Source = source2;
					imagem.ClassId = null;

					//Atualiza pedrasNoTabuleiro
					String pedrasDoTabuleiroAtual = localSettings.GetSettings("pedrasNoTabuleiro").ToString();
					localSettings.SaveSettings("pedrasNoTabuleiro2", localSettings.GetSettings("pedrasNoTabuleiro"));
					localSettings.SaveSettings("pedrasNoTabuleiro", pedrasDoTabuleiroAtual + ";" + chaveMiniPedra + "," + indexImage.ToString());

					//Atualiza posições vagas no tabuleiro
					String vagasTabuleiro = localSettings.GetSettings("vagasNoTabuleiro").ToString();
					String[] vagasTabuleiroDivided = vagasTabuleiro.Split(':');
					String[] vagasTabuleiroDividedVaga1 = vagasTabuleiroDivided[0].Split(',');
					String[] vagasTabuleiroDividedVaga2 = vagasTabuleiroDivided[1].Split(',');
					String vaga1Inteiro = vagasTabuleiroDividedVaga1[1];
					String vaga2Inteiro = vagasTabuleiroDividedVaga2[1];
					string finalPosicaoDuasVagas = "";

					string outroNumero = "";
					if (outroNumeroNaOrdem != "")
					{
						outroNumero = outroNumeroNaOrdem;
					}
					else
					{
						outroNumero = outroNumeroInvertida;
					}
					//Quando o número do tabuleiro atual de qualquer vaga for "F" ou seja é a última pedra de uma ponta do tabuleiro então %, se não extraio os digitos jah gravados e substituo
					if (vaga1Inteiro != "F" && vaga2Inteiro != "F")
					{
						string novaPosicao = "";
						// Slots 27 and 54 end each arm of the board, so the open end there is
						// marked "F" instead of a position.
						if (indexNextImage == 27 || indexNextImage == 54)
						{
							novaPosicao = "F";
						}
						else
						{
							novaPosicao = indexNextImage.ToString();
						}
						// Only the open end whose position equals the slot just filled is
						// rewritten; the other end is copied unchanged.
						if (Int32.Parse(vaga1Inteiro) == indexImage)
						{
							finalPosicaoDuasVagas = posicionamentoAlternativa + "," + novaPosicao + "," + outroNumero + ":" + vagasTabuleiroDivided[1];
						}
						if (Int32.Parse(vaga2Inteiro) == indexImage)
						{
							finalPosicaoDuasVagas = vagasTabuleiroDivided[0] + ":" + posicionamentoAlternativa + "," + novaPosicao + "," + outroNumero;
						}
					}
					else
					{
						// When an end is already "F", a tile on that end's last slot (27 or 54)
						// closes it and leaves the other end as the only open one, written for
						// both halves; any other tile's new end goes into the other half.
						if (vaga1Inteiro == "F")
						{
							finalPosicaoDuasVagas = indexImage == 27 ? vagasTabuleiroDivided[1] + ":" + vagasTabuleiroDivided[1] : vagasTabuleiroDivided[0] + ":" + posicionamentoAlternativa + "," + indexNextImage + "," + outroNumero;
						}
						else
						{
							finalPosicaoDuasVagas = indexImage == 54 ? vagasTabuleiroDivided[0] + ":" + vagasTabuleiroDivided[0] : posicionamentoAlternativa + "," + indexNextImage + "," + outroNumero + ":" + vagasTabuleiroDivided[1];
						}
					}

					localSettings.SaveSettings("vagasNoTabuleiro2", localSettings.GetSettings("vagasNoTabuleiro"));
					localSettings.SaveSettings("vagasNoTabuleiro", finalPosicaoDuasVagas);
				}
				else
				{
					DependencyService.Get<IAudio>().PlayAudioFile("Error.wav");
					contadorTentativasErradas++;
					textBoxJogada2.Text = "";
					return;
				}
			}
			else //É IGREJA
			{
				ImageSource source2 = ImageSource.FromFile(chaveMiniPedra + ".png");
				listaPedrasTabuleiro[indexOfPedrasTabuleiroRandomicas].Source = source2;

				ImageSource source1 = ImageSource.FromFile("PHPosicao.png");
				// After the opening tile, slots 1 and 28 become the two open ends, each carrying
				// one pip of the opening tile.
				listaPedrasTabuleiro[1].Source = source1;
				listaPedrasTabuleiro[1].ClassId = textoAdicionarNoClassIdCarregado.Substring(1, 1);
				listaPedrasTabuleiro[28].Source = source1;
				listaPedrasTabuleiro[28].ClassId = textoAdicionarNoClassIdCarregado.Substring(0, 1);
				listaPedrasTabuleiro[0].ClassId = null;

				//Atualiza pedrasNoTabuleiro
				localSettings.SaveSettings("pedrasNoTabuleiro2", localSettings.GetSettings("pedrasNoTabuleiro"));
				localSettings.SaveSettings("pedrasNoTabuleiro", chaveMiniPedra + ",0");
				//Atualiza posições vagas no tabuleiro
				localSettings.SaveSettings("vagasNoTabuleiro2", localSettings.GetSettings("vagasNoTabuleiro"));
				// Example: an opening tile ending in "35" gives "PH,1,5:PH,28,3".
				localSettings.SaveSettings("vagasNoTabuleiro", "PH,1," + textoAdicionarNoClassIdCarregado.Substring(1, 1) + ":PH,28," + textoAdicionarNoClassIdCarregado.Substring(0, 1));
			}
			//Finaliza processo do player que ta atualmente jogando e chama a próxima pessoa


			textBoxJogada1.Text = textMinhaJogada;



			if (localSettings.GetSettings("numPenultimaJogada") != null)
			{
				if (localSettings.GetSettings("numAntePenultimaJogada") != null)
				{
					localSettings.SaveSettings("numAntePenultimaJogada2", localSettings.GetSettings("numAntePenultimaJogada"));
				}
				localSettings.SaveSettings("numAntePenultimaJogada", localSettings.GetSettings("numPenultimaJogada").ToString());
			}
			if (localSettings.GetSettings("numUltimaJogada") != null)
			{
				if (localSettings.GetSettings("numPenultimaJogada") != null)
				{
					localSettings.SaveSettings("numPenultimaJogada2", localSettings.GetSettings("numPenultimaJogada"));
				}
				localSettings.SaveSettings("numPenultimaJogada", localSettings.GetSettings("numUltimaJogada").ToString());
				localSettings.SaveSettings("numUltimaJogada2", localSettings.GetSettings("numUltimaJogada"));
			}
			localSettings.SaveSettings("numUltimaJogada", textBoxJogada1.Text);
			if (localSettings.GetSettings("numPenultimaJogada") != null)
			{
				textBoxJogada1Penultima.Text = localSettings.GetSettings("numPenultimaJogada").ToString();
			}
			if (localSettings.GetSettings("numAntePenultimaJogada") != null)
			{
				textBoxJogada1AntePenultima.Text = localSettings.GetSettings("numAntePenultimaJogada").ToString();
			}

			DependencyService.Get<IAudio>().PlayAudioFile("ColocaPedraMesa.wav");

			// The previous last tile number is shifted to "numeroPenultimaPedra" before the new
			// one is saved, so the two most recent tile numbers are always kept; a move refused
			// above leaves both as they were.
			if (localSettings.GetSettings("numeroUltimaPedra") != null)
			{
				localSettings.SaveSettings("numeroPenultimaPedra", localSettings.GetSettings("numeroUltimaPedra").ToString());
			}
			localSettings.SaveSettings("numeroUltimaPedra", numeroPedra.ToString());

			// numeroPedra is 1-based, so tile 1 clears entry 0 of the selection list.
			listaFinalPedrasSelecionadas[Int32.Parse(numeroPedra) - 1] = "";
			localSettings.SaveSettings("listaFinalPedrasSelecionadas", string.Join(";", listaFinalPedrasSelecionadas));

			qtdPedraMortoComprada = 0;
			localSettings.SaveSettings("qtdPedraMortoComprada", "0");

			vaga1de2 = 0;
			vaga2de2 = 0;
			int vaga1 = 0;
			int vaga2 = 0;
			// A malformed or emptied "vagasNoTabuleiro" makes parsing fail; ReparaParcial is then
			// called and the turn is not passed.
			try
			{
				String[] posicoesVagas = localSettings.GetSettings("vagasNoTabuleiro").ToString().Split(':');
				String[] posicoesVagasDetalhadasVaga1 = posicoesVagas[0].Split(',');
				String[] posicoesVagasDetalhadasVaga2 = posicoesVagas[1].Split(',');
				String posicaoV1String = posicoesVagasDetalhadasVaga1[1];
				String posicaoV2String = posicoesVagasDetalhadasVaga2[1];
				vaga1de2 = Int32.Parse(posicoesVagasDetalhadasVaga1[2]);
				vaga2de2 = Int32.Parse(posicoesVagasDetalhadasVaga2[2]);
				// An end at "F" has its open slot on the last one of its arm.
				vaga1 = posicaoV1String == "F" ? 27 : Int32.Parse(posicaoV1String);
				vaga2 = posicaoV2String == "F" ? 54 : Int32.Parse(posicaoV2String);
			}
			catch (Exception)
			{
				ReparaParcial();
				return;
			}

			if (ganhou == 1)
			{
				//GANHA
				qtdPedraMortoComprada = 0;
				// A win clears both open ends, marks the game as ended with "1" and adds one point
				// to the player whose turn it is.
				ganhou = 1;
				localSettings.SaveSettings("terminado", "1");
				listaPedrasTabuleiro[vaga1].Source = null;
				listaPedrasTabuleiro[vaga1].ClassId = "";
				listaPedrasTabuleiro[vaga2].Source = null;
				listaPedrasTabuleiro[vaga2].ClassId = "";
				// "vagasNoTabuleiro" is cleared first, so the backup copy also receives the empty
				// value.
				localSettings.SaveSettings("vagasNoTabuleiro", "");
				localSettings.SaveSettings("vagasNoTabuleiro2", localSettings.GetSettings("vagasNoTabuleiro"));
				switch (jogadorDaVez)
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

				textBoxJogada2.IsVisible = false;
				confirmarJogadaOutros.IsVisible = false;
				ExibeVideo();
				return;
			}

			if (fechou == 1)
			{
				//FECHA
				localSettings.SaveSettings("terminado", "2");
				listaPedrasTabuleiro[vaga1].Source = null;
				listaPedrasTabuleiro[vaga1].ClassId = "";
				listaPedrasTabuleiro[vaga2].Source = null;
				listaPedrasTabuleiro[vaga2].ClassId = "";

				localSettings.SaveSettings("vagasNoTabuleiro", "");
				localSettings.SaveSettings("vagasNoTabuleiro2", localSettings.GetSettings("vagasNoTabuleiro"));
				switch (jogadorDaVez)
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
				ExibeVideo();
				return;
			}

			// With a single player the turn never advances.
			if (fechou == 0 && configQtdJogadores >1)
			{
				jogadorDaVez++;
				if (jogadorDaVez > configQtdJogadores)
				{
					jogadorDaVez = 1;
				}
				localSettings.SaveSettings("jogadorDaVez2", localSettings.GetSettings("jogadorDaVez"));
				localSettings.SaveSettings("jogadorDaVez", jogadorDaVez.ToString());

				string imagemPlayer = "";

				switch (jogadorDaVez)
				{
					case 1:
						imagemPlayer = "MapaPlayers1.png";
						break;
					case 2:
						imagemPlayer = "MapaPlayers2.png";
						break;
					case 3:
						imagemPlayer = "MapaPlayers3.png";
						break;
					case 4:
						imagemPlayer = "MapaPlayers4.png";
						break;
				}
				ImageSource source = ImageSource.FromFile(imagemPlayer);
				ButtonMapaPlayers.Source = source;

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

			// The boneyard is updated after the turn passes, and its new count feeds the pass
			// check.
			int qtdPedrasMortoApoisJogada = AtualizaMorto(numeroPedra);
			CheckIfPassFinalConfirmarJogadaOutros(vaga1de2, vaga2de2, qtdPedrasMortoApoisJogada);
			imageRepair.IsVisible = true;
			localSettings.SaveSettings("imageRepair", "1");
		}

		//******************************Considerando as duas vagas com posição inteiros ******************************
		private void CheckIfPassFinalConfirmarJogadaOutros(int vaga1de2, int vaga2de2, int qtdPedrasMorto)
		{
			// On the local player's turn a pass is assumed unless a tile in hand matches either
			// open number.
			if (posicaoNoJogo == jogadorDaVez)
			{
				passou = 1;
				string[] posicoesMaosModificadas = localSettings.GetSettings("pedrasNaMao").ToString().Split(';');
				foreach (string parte in posicoesMaosModificadas)
				{
					// "pedrasNaMao" holds 1-based tile indexes separated by ";".
					int indexPedrasMao = Int32.Parse(parte);
					string pedraArrumandoLista = listaFinalPedrasSelecionadas[indexPedrasMao - 1];
					if (pedraArrumandoLista != "")
					{
						string unidadeEsquerda = pedraArrumandoLista.Substring(0, 1);
						string unidadeDireita = pedraArrumandoLista.Substring(1, 1);
						if (unidadeEsquerda == vaga1de2.ToString() || unidadeEsquerda == vaga2de2.ToString() || unidadeDireita == vaga1de2.ToString() || unidadeDireita == vaga2de2.ToString())
						{
							localSettings.SaveSettings("terminado", "0");
							passou = 0;
							break;
						}
					}
				}
			}
			// The pass marker is shown only with more than one player and an empty boneyard;
			// otherwise the player must buy.
			if (passou == 1 && configQtdJogadores > 1 && qtdPedrasMorto == 0)
			{
				imagemPassei.IsVisible = true;
				localSettings.SaveSettings("botaoPassou", "1");
			}
			else
			{
				imagemPassei.IsVisible = false;
				localSettings.SaveSettings("botaoPassou", "0");
			}
			textBoxJogada2.Text = "";
			// A completed move resets the count of wrong tries.
			contadorTentativasErradas = 0;
		}

		private int CalculaQtdMorto()
		{
			int i;
			int qtdPedrasMorto = 0;
			for (i = 0; i < 28; i++)
			{
				// Only boneyard slots that still have an image and a ClassId of at least two
				// characters are counted.
				if (listaMorto[i].Source != null && listaMorto[i].ClassId.ToString().Trim().Length > 1)
				{
					qtdPedrasMorto++;
				}
			}
			return qtdPedrasMorto;
		}
		private int AtualizaMorto(string numeroPedra)
		{
			int i = 0;
			string orderMorto = "";
			string fakeMiniPedra = "";
			int qtdPedrasMorto = 0;
			bool mortoAtualizado = false;
			for (i = 0; i < 28; i++)
			{
				try
				{
					if (listaMorto[i].Source != null && listaMorto[i].ClassId.ToString().Trim().Length > 1)
					{
						// The boneyard ClassId starts with one prefix character followed by the
						// tile number matched against numeroPedra.
						fakeMiniPedra = listaMorto[i].ClassId.ToString().Substring(1);
						if (numeroPedra == fakeMiniPedra)
						{
							gridMorto.ColumnDefinitions[i].Width = new GridLength(0);
							listaMorto[i].Source = null;
							listaMorto[i].ClassId = "0";
							mortoAtualizado = true;
						}
						else
						{
							// Only the tiles left in the boneyard are counted.
							qtdPedrasMorto++;
							if (fakeMiniPedra != "")
							{
								orderMorto = orderMorto + fakeMiniPedra + ";";
							}
						}

					}
				}
				catch (Exception)
				{
				}
			}
			int len = orderMorto.Length;
			// The saved boneyard order is written only with fewer than 4 players and only when a
			// tile was actually removed.
			if (configQtdJogadores < 4 & mortoAtualizado)
			{
				localSettings.SaveSettings("pedrasNoMorto2", localSettings.GetSettings("pedrasNoMorto"));
				// The trailing ";" is dropped; an empty boneyard saves an empty string.
				localSettings.SaveSettings("pedrasNoMorto", len > 0 ? orderMorto.Substring(0, len - 1) : "");
			}
			return qtdPedrasMorto;
		}
	}
}
