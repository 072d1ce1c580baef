using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Xamarin.Forms;

namespace CalraNex
{
	public partial class Page1 : ContentPage
	{
		/// <summary>
		/// Monta as listas de imagens (tabuleiro, mão e morto, na ordem dos índices), liga o toque
		/// de cada imagem e cria as listas de pedras e de códigos.
		/// </summary>
		private void ConfiguracaoInicial()
		{
			listaPedrasTabuleiro = new List<Image>();
			listaPedras = new List<Image>();
			listaMorto = new List<Image>();
			for (int i = 0; i < 55; i++)
			{
				listaPedrasTabuleiro.Add(ImagemComToque("p" + i.ToString("00"), p00_Tapped));
			}
			for (int i = 1; i <= 28; i++)
			{
				listaPedras.Add(ImagemComToque("imagemPedra" + i, imagemPedra_Tapped));
				listaMorto.Add(ImagemComToque("imagemMorto" + i, imagemMorto_Tapped));
			}

			// As 28 pedras do jogo na ordem das imagens: 00, 01, ..., 06, 11, ..., 66.
			listaFinalPedrasSelecionadas2 = new List<string>();
			for (int a = 0; a <= 6; a++)
			{
				for (int b = a; b <= 6; b++)
				{
					listaFinalPedrasSelecionadas2.Add(a.ToString() + b.ToString());
				}
			}
			listaFinalPedrasSelecionadas = new List<string>(listaFinalPedrasSelecionadas2);
			listaPedrasRandomicas = Enumerable.Repeat("0", 28).ToList();
			listaPedrasTabuleiroRandomicas = Enumerable.Repeat("0", 55).ToList();
			listaMiniPedras = new Dictionary<string, string>();
			listaNumeroPedraEFakeNumeroPedra = new Dictionary<string, string>();

			// Recupera o que foi salvo, para continuar a partida depois de reiniciar: a
			// configuração da mesa (como ao cancelar a edição), os pontos, a vez, a mão, o morto,
			// o tabuleiro, as jogadas e os botões. Numa instalação nova salva antes a configuração
			// inicial dos campos (um jogador, lugar 1), para que cancelar uma edição tenha o que
			// recuperar.
			if (localSettings.GetSettings("posicaoNoJogo") == null)
			{
				SalvaConfiguracao();
			}
			imagemCancelaConfig_Tapped(null, null);
			player1 = int.Parse(localSettings.GetSettings("player1") ?? "0");
			player2 = int.Parse(localSettings.GetSettings("player2") ?? "0");
			player3 = int.Parse(localSettings.GetSettings("player3") ?? "0");
			player4 = int.Parse(localSettings.GetSettings("player4") ?? "0");
			textBlockScorePlayer1.Text = player1.ToString();
			textBlockScorePlayer2.Text = player2.ToString();
			textBlockScorePlayer3.Text = player3.ToString();
			textBlockScorePlayer4.Text = player4.ToString();
			LabelNumberGame.Text = "Game" + localSettings.GetSettings("numeroJogo");
			LabelNumberPlayer.Text = "Player" + posicaoNoJogo.ToString();
			ganhou = localSettings.GetSettings("terminado") == "1" ? 1 : 0;
			fechou = localSettings.GetSettings("terminado") == "2" ? 1 : 0;
			if (localSettings.GetSettings("jogadorDaVez") != null)
			{
				jogadorDaVez = int.Parse(localSettings.GetSettings("jogadorDaVez"));
				ButtonMapaPlayers.Source = ImageSource.FromFile("MapaPlayers" + jogadorDaVez + ".png");
				textBoxJogada2.IsVisible = posicaoNoJogo != jogadorDaVez && ganhou == 0;
				confirmarJogadaOutros.IsVisible = textBoxJogada2.IsVisible;
			}
			if (localSettings.GetSettings("codigosDaPartida") != null)
			{
				CarregaCodigos(XElement.Parse(localSettings.GetSettings("codigosDaPartida")));
				MostraPedras(gridPedrasPrincipal, listaPedras, "pedrasNaMao", "Pedra{0}.png");
				MostraPedras(gridMorto, listaMorto, "pedrasNoMorto", "ImagemMorto.png");
				ReparaParcial("");
				if (localSettings.GetSettings("pedrasNoTabuleiro") == "" && ganhou + fechou == 0)
				{
					listaPedrasTabuleiro[0].ClassId = "";
				}
				listaFinalPedrasSelecionadas = localSettings.GetSettings("listaFinalPedrasSelecionadas").Split(';').ToList();
			}
			textBoxJogada1.Text = localSettings.GetSettings("numUltimaJogada") ?? "";
			textBoxJogada1Penultima.Text = localSettings.GetSettings("numPenultimaJogada") ?? "";
			textBoxJogada1AntePenultima.Text = localSettings.GetSettings("numAntePenultimaJogada") ?? "";
			qtdPedraMortoComprada = int.Parse(localSettings.GetSettings("qtdPedraMortoComprada") ?? "0");
			numeroPedraMortoAoPassar = localSettings.GetSettings("numeroPedraMortoAoPassar") ?? "";
			imagemPassei.IsVisible = localSettings.GetSettings("botaoPassou") == "1";
			imageRepair.IsVisible = localSettings.GetSettings("imageRepair") == "1";
			imagemSendReadPlayer1.IsVisible = localSettings.GetSettings("botaoSendConfig") == "1";
			imagemSendReadPlayer2.IsVisible = localSettings.GetSettings("botaoReceiveConfig2") == "1";
			imagemSendReadPlayer3.IsVisible = localSettings.GetSettings("botaoReceiveConfig3") == "1";
			imagemSendReadPlayer4.IsVisible = localSettings.GetSettings("botaoReceiveConfig4") == "1";
			if (imagemSendReadPlayer1.IsVisible)
			{
				buttonNewGame.IsVisible = localSettings.GetSettings("NewGameVisiblePublish") == "1";
			}
		}

		private Image ImagemComToque(string nome, EventHandler tocada)
		{
			var imagem = this.FindByName<Image>(nome);
			var tap = new TapGestureRecognizer();
			tap.Tapped += tocada;
			imagem.GestureRecognizers.Add(tap);
			return imagem;
		}

		/// <summary>
		/// Escolhe a pedra da mão que o próximo toque no tabuleiro vai colocar. Ignorado quando não
		/// é a vez deste jogador ou a rodada terminou.
		/// </summary>
		private void imagemPedra_Tapped(object sender, EventArgs e)
		{
			if (ganhou > 0 || fechou > 0)
			{
				return;
			}
			if (posicaoNoJogo != jogadorDaVez)
			{
				return;
			}
			Image imagem = (Image)sender;
			if (imagem.Source == null)
			{
				return;
			}
			// O primeiro caractere do ClassId marca a pedra escolhida ("1") ou não ("0").
			foreach (Image pedra in listaPedras)
			{
				if (pedra.Source != null)
				{
					pedra.ClassId = "0" + pedra.ClassId.Substring(1);
				}
			}
			imagem.ClassId = "1" + imagem.ClassId.Substring(1);
			imagemPedraSelecionada = imagem;
			indiceColunaPedraSelecionada = Grid.GetColumn(imagem);
		}

		/// <summary>
		/// Desmarca as pedras do morto selecionadas (ClassId "1" + número).
		/// </summary>
		private void LimpaAzulMorto()
		{
			foreach (Image morto in listaMorto)
			{
				if (morto.ClassId != null && morto.ClassId.StartsWith("1"))
				{
					morto.Source = ImageSource.FromFile("ImagemMorto.png");
					morto.ClassId = "0" + morto.ClassId.Substring(1);
				}
			}
		}

		/// <summary>
		/// Dá as cartas do jogo "numeroJogo" + 1: sorteado aqui quando se joga sozinho, lido de
		/// DominoesSOLO.txt quando vários jogam, para que todos tenham o mesmo jogo.
		/// </summary>
		private void GeraNovaPartida()
		{
			int numeroJogo = 1;
			if (localSettings.GetSettings("numeroJogo") != null)
			{
				numeroJogo = int.Parse(localSettings.GetSettings("numeroJogo").ToString()) + 1;
			}
			localSettings.SaveSettings("numeroJogo", numeroJogo.ToString());
			LabelNumberGame.Text = "Game" + numeroJogo.ToString();

			XElement jogo;
			if (configQtdJogadores > 1)
			{
				string conteudo = Descriptografar(DependencyService.Get<ISaveLoad>().LoadText("DominoesSOLO.txt"));
				jogo = XDocument.Parse(conteudo).Root.Elements("jogo").First(j => (string)j.Attribute("num") == numeroJogo.ToString());
				// A chave com que o arquivo foi lido fica guardada, para reiniciar em outro dia.
				localSettings.SaveSettings("configuracaoAtual", configuracaoAtual.ToString());
			}
			else
			{
				jogo = XElement.Parse(GeraJogo(numeroJogo, new Random()));
			}
			CarregaCodigos(jogo);
			// Os códigos ficam guardados para a partida continuar depois de reiniciar.
			localSettings.SaveSettings("codigosDaPartida", new XElement("jogo", jogo.Element("tabuleiro"), jogo.Element("miniPedras"), jogo.Element("npmp")).ToString(SaveOptions.DisableFormatting));

			// A mão deste jogador e o morto.
			localSettings.SaveSettings("pedrasNaMao", string.Join(";", jogo.Elements("player").First(j => (string)j.Attribute("num") == posicaoNoJogo.ToString()).Elements("p").Select(p => (string)p.Attribute("num"))));
			localSettings.SaveSettings("pedrasNoMorto", string.Join(";", jogo.Element("morto").Elements("p").Select(p => (string)p.Attribute("num"))));
			localSettings.SaveSettings("pedrasNoMorto2", localSettings.GetSettings("pedrasNoMorto"));
			MostraPedras(gridPedrasPrincipal, listaPedras, "pedrasNaMao", "Pedra{0}.png");
			MostraPedras(gridMorto, listaMorto, "pedrasNoMorto", "ImagemMorto.png");
			listaFinalPedrasSelecionadas = new List<string>(listaFinalPedrasSelecionadas2);
			listaPedrasTabuleiro[0].ClassId = "";
			imagemPedraSelecionada = null;

			ganhou = 0;
			fechou = 0;
			passou = 0;
			jogadorDaVez = 1;
			ButtonMapaPlayers.Source = ImageSource.FromFile("MapaPlayers1.png");
			textBoxJogada2.IsVisible = posicaoNoJogo != jogadorDaVez;
			confirmarJogadaOutros.IsVisible = posicaoNoJogo != jogadorDaVez;

			localSettings.SaveSettings("pedrasNoTabuleiro", "");
			localSettings.SaveSettings("pedrasNoTabuleiro2", "");
			localSettings.SaveSettings("vagasNoTabuleiro", "");
			localSettings.SaveSettings("vagasNoTabuleiro2", "");
			localSettings.SaveSettings("jogadorDaVez", jogadorDaVez.ToString());
			localSettings.SaveSettings("terminado", "0");
			localSettings.SaveSettings("listaFinalPedrasSelecionadas", string.Join(";", listaFinalPedrasSelecionadas));
		}

		/// <summary>
		/// Mostra as pedras salvas em "chave" ("n;n;...") nas primeiras colunas da grade, com
		/// ClassId "0" + n, e fecha as outras colunas.
		/// </summary>
		private void MostraPedras(Grid grade, List<Image> imagens, string chave, string arquivo)
		{
			string[] pedras = localSettings.GetSettings(chave).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < 28; i++)
			{
				grade.ColumnDefinitions[i].Width = i < pedras.Length ? new GridLength(1, GridUnitType.Star) : new GridLength(0);
				if (i < pedras.Length)
				{
					imagens[i].Source = ImageSource.FromFile(string.Format(arquivo, pedras[i]));
					imagens[i].ClassId = "0" + pedras[i];
				}
			}
		}

		/// <summary>
		/// Sorteia um jogo no formato de DominoesSOLO.txt: sete pedras a cada jogador, o resto no
		/// morto, e os códigos das vagas do tabuleiro, das miniPedras e das pedras do morto (npmp).
		/// Só usa o que TabelaCaracteres sabe criptografar.
		/// </summary>
		private string GeraJogo(int numeroJogo, Random random)
		{
			List<int> pedras = Enumerable.Range(1, 28).OrderBy(p => random.Next()).ToList();
			List<int> codigosTabuleiro = Enumerable.Range(10, 90).OrderBy(c => random.Next()).Take(55).ToList();
			List<int> codigosMini = Enumerable.Range(1, 99).OrderBy(c => random.Next()).Take(ChavesMiniPedras().Count).ToList();
			List<int> codigosMorto = codigosMini.Where(c => c > 9).Take(28).ToList();

			StringBuilder xml = new StringBuilder("<jogo num='" + numeroJogo + "'>");
			for (int jogador = 1; jogador <= configQtdJogadores; jogador++)
			{
				xml.Append("<player num='" + jogador + "'>");
				foreach (int pedra in pedras.Skip((jogador - 1) * 7).Take(7))
				{
					xml.Append("<p num='" + pedra + "'/>");
				}
				xml.Append("</player>");
			}
			xml.Append("<morto>");
			foreach (int pedra in pedras.Skip(configQtdJogadores * 7))
			{
				xml.Append("<p num='" + pedra + "'/>");
			}
			xml.Append("</morto><tabuleiro>");
			foreach (int codigo in codigosTabuleiro)
			{
				xml.Append("<p rnd='" + codigo + "'/>");
			}
			xml.Append("</tabuleiro><miniPedras>");
			foreach (int codigo in codigosMini)
			{
				xml.Append("<p rnd='" + codigo + "'/>");
			}
			xml.Append("</miniPedras><npmp >");
			for (int pedra = 1; pedra <= 28; pedra++)
			{
				xml.Append("<p num='" + pedra + "' rnd='" + codigosMorto[pedra - 1] + "'/>");
			}
			xml.Append("</npmp ></jogo>");
			return xml.ToString();
		}

		/// <summary>
		/// Lê os códigos de um jogo: vaga do tabuleiro (índice) → código, imagem de pedra no
		/// tabuleiro → código (na ordem de ChavesMiniPedras) e número da pedra → código do morto.
		/// </summary>
		private void CarregaCodigos(XElement jogo)
		{
			listaPedrasTabuleiroRandomicas = jogo.Element("tabuleiro").Elements("p").Select(p => (string)p.Attribute("rnd")).ToList();
			List<string> chaves = ChavesMiniPedras();
			List<string> codigos = jogo.Element("miniPedras").Elements("p").Select(p => (string)p.Attribute("rnd")).ToList();
			listaMiniPedras = new Dictionary<string, string>();
			for (int i = 0; i < chaves.Count; i++)
			{
				listaMiniPedras.Add(chaves[i], codigos[i]);
			}
			listaNumeroPedraEFakeNumeroPedra = jogo.Element("npmp").Elements("p").ToDictionary(p => (string)p.Attribute("num"), p => (string)p.Attribute("rnd"));
		}

		/// <summary>
		/// Toda imagem que p00_Tapped pode pôr no tabuleiro: "P" + número da pedra + H ou V + os
		/// dois números em qualquer ordem ("P5H36", "P5H63").
		/// </summary>
		private List<string> ChavesMiniPedras()
		{
			List<string> chaves = new List<string>();
			for (int n = 1; n <= 28; n++)
			{
				string pedra = listaFinalPedrasSelecionadas2[n - 1];
				foreach (string orientacao in new[] { "H", "V" })
				{
					chaves.Add("P" + n + orientacao + pedra);
					if (pedra[0] != pedra[1])
					{
						chaves.Add("P" + n + orientacao + pedra[1] + pedra[0]);
					}
				}
			}
			return chaves;
		}

		/// <summary>
		/// Sorteia os jogos da mesa e grava DominoesSOLO.txt criptografado, que o jogador 1 envia
		/// aos outros para que todos joguem as mesmas partidas.
		/// </summary>
		private void Configurar()
		{
			Random random = new Random();
			StringBuilder xml = new StringBuilder("<config>");
			for (int numeroJogo = 1; numeroJogo <= 50; numeroJogo++)
			{
				xml.Append(GeraJogo(numeroJogo, random));
			}
			xml.Append("</config>");
			DependencyService.Get<ISaveLoad>().SaveText("DominoesSOLO.txt", Criptografar(xml.ToString()));
			localSettings.SaveSettings("configuracaoAtual", configuracaoAtual.ToString());
		}
	}
}
