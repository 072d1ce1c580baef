using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using System.Text;

namespace CalraNex
{
	/// <summary>
	/// Página que representa a mesa do jogo.
	/// </summary>
	public partial class Page1 : ContentPage
	{
		/// <summary>
		/// Variável que recebe o dia atual, usado para calcular o índice inicial de configuração.
		/// </summary>
		private int chave;

		/// <summary>
		/// Diz qual configuração deve ser carregada por primeiro num Jogo Novo.
		/// </summary>
		private int indiceInicial;

		/// <summary>
		/// Representa um dicionário composto pela relação dos caracteres implementados para jogo cego.
		/// </summary>
		private Dictionary<string, string> listaCaracteres;

		/// <summary>
		/// Representa a lista de valores dos caracteres antes de serem criptografados.
		/// </summary>
		private List<string> listaValoresCaracteres;

		/// <summary>
		/// Representa a lista de valores dos caracteres depois de serem criptografados.
		/// </summary>
		private List<string> listaValoresCaracteres2;

		/// <summary>
		/// Representa a lista de caracteres colocados de lixo nos textos criptografados.
		/// </summary>
		private List<string> listaCaracteresLixo;

		/// <summary>
		/// Representa o serviço de leitura/escrita de informações de memória nativa do Android/iOS/Windows Phone.
		/// </summary>
		private IPlatformPreferences localSettings;

		/// <summary>
		/// Representa o serviço que realiza o processo de Text-To-Speech.
		/// </summary>
		private ISpeech servicoSpeech;

		/// <summary>
		/// Variável que determina qual configuração está sendo exibida atualmente.
		/// </summary>
		private int configuracaoAtual;

		/// <summary>
		/// Variável que recebe total de tentativas erradas feita pelo usuário no jogo blind.
		/// </summary>
		private int contadorTentativasErradas;

		/// <summary>
		/// Variável que armazena todo o texto que fica no arquivo de configuração.
		/// </summary>
		private StringBuilder xmlConfigFinal = new StringBuilder("");

		/// <summary>
		/// Serviço para retornar o texto selecionado no picker.
		/// </summary>
		private IPhoto servicoPhoto;

		private string numPedraMortoSelecionada = "";

		/// <summary>
		/// Variável que contém a quantidade de jogadores escolhida pelo usuário no joguinho.
		/// </summary>
		private int configQtdJogadores = 1;

		/// <summary>
		/// Variável que determina se a pedra está sendo colocada para o jogador1 ou para os outros.
		/// </summary>
		private Boolean configPlayer1 = true;

		private string xmlConfig1Jogador = "";

		private string numeroPedraMortoAoPassar = "";

		/// <summary>
		/// Vale 1 quando a rodada foi ganha.
		/// </summary>
		private int ganhou;

		/// <summary>
		/// Vale 1 quando o tabuleiro fechou (nenhuma pedra encaixa mais).
		/// </summary>
		private int fechou;

		/// <summary>
		/// Vale 1 quando o jogador não tem pedra que encaixe e precisa passar a vez.
		/// </summary>
		private int passou;

		/// <summary>
		/// Lugar deste aparelho na mesa (1 a 4).
		/// </summary>
		private int posicaoNoJogo = 1;

		/// <summary>
		/// Lugar do jogador que tem a vez (1 a 4).
		/// </summary>
		private int jogadorDaVez = 1;

		/// <summary>
		/// Pontuação de cada jogador.
		/// </summary>
		private int player1, player2, player3, player4;

		/// <summary>
		/// Dizem se os jogadores 2, 3 e 4 estão na mesa.
		/// </summary>
		private Boolean configPlayer2, configPlayer3, configPlayer4;

		/// <summary>
		/// Quando verdadeiro, a próxima passada não é falada.
		/// </summary>
		private Boolean naoFalar;

		/// <summary>
		/// Quantidade de pedras compradas do morto na vez atual.
		/// </summary>
		private int qtdPedraMortoComprada;

		private int indiceColunaMortoSelecionada;

		private int indiceColunaPedraSelecionada;

		/// <summary>
		/// Pedra da mão escolhida para ser colocada no tabuleiro.
		/// </summary>
		private Image imagemPedraSelecionada;

		/// <summary>
		/// Imagens das vagas do tabuleiro (p00 a p54), da mão (imagemPedra1 a 28) e do morto (imagemMorto1 a 28).
		/// </summary>
		private List<Image> listaPedrasTabuleiro, listaPedras, listaMorto;

		/// <summary>
		/// Pedras ainda não jogadas; "" onde a pedra já está no tabuleiro.
		/// </summary>
		private List<string> listaFinalPedrasSelecionadas;

		/// <summary>
		/// As 28 pedras do jogo, dois números cada ("36"), na ordem das imagens Pedra1 a Pedra28.
		/// </summary>
		private List<string> listaFinalPedrasSelecionadas2;

		private List<string> listaPedrasRandomicas;

		/// <summary>
		/// Código de cada vaga do tabuleiro na partida atual.
		/// </summary>
		private List<string> listaPedrasTabuleiroRandomicas;

		/// <summary>
		/// Código de cada imagem de pedra no tabuleiro ("P5H36") na partida atual.
		/// </summary>
		private Dictionary<string, string> listaMiniPedras;

		/// <summary>
		/// Código de cada pedra comprada do morto na partida atual.
		/// </summary>
		private Dictionary<string, string> listaNumeroPedraEFakeNumeroPedra;

		/// <summary>
		/// Construtor da página, no qual eu ajusto todos os eventos, serviços, variáveis, etc.
		/// </summary>
		public Page1()
		{
			// This must run before any named element below is used, because those fields are
			// created by InitializeComponent.
			InitializeComponent();

			//Padrão de configurações das páginas
			#region "Template das páginas"
			var tapButtonConfigScore = new TapGestureRecognizer();
			tapButtonConfigScore.Tapped += ButtonConfigScore_Tapped;
			ButtonConfigScore.GestureRecognizers.Add(tapButtonConfigScore);

			var tapConfirmarJogadaOutros = new TapGestureRecognizer();
			tapConfirmarJogadaOutros.Tapped += confirmarJogadaOutros_Tapped;
			confirmarJogadaOutros.GestureRecognizers.Add(tapConfirmarJogadaOutros);

			var tapImagemMesa = new TapGestureRecognizer();
			tapImagemMesa.Tapped += imagemMesa_Tapped;
			imagemMesa.GestureRecognizers.Add(tapImagemMesa);

			var tapImagemConfirmaMorto = new TapGestureRecognizer();
			tapImagemConfirmaMorto.Tapped += imagemConfirmaMorto_Tapped;
			imagemConfirmaMorto.GestureRecognizers.Add(tapImagemConfirmaMorto);

			var tapImagemPassei = new TapGestureRecognizer();
			tapImagemPassei.Tapped += imagemPassei_Tapped;
			imagemPassei.GestureRecognizers.Add(tapImagemPassei);

			var tapVoltarDaMesa = new TapGestureRecognizer();
			tapVoltarDaMesa.Tapped += voltarDaMesa_Tapped;
			voltarDaMesa.GestureRecognizers.Add(tapVoltarDaMesa);

			var tapVoltarDoConfig = new TapGestureRecognizer();
			tapVoltarDoConfig.Tapped += voltarDoConfig_Tapped;
			voltarDoConfig.GestureRecognizers.Add(tapVoltarDoConfig);

			var tapButtonConfig = new TapGestureRecognizer();
			tapButtonConfig.Tapped += buttonConfig_Tapped;
			buttonConfig.GestureRecognizers.Add(tapButtonConfig);

			var tapButtonNewGame = new TapGestureRecognizer();
			tapButtonNewGame.Tapped += buttonNewGame_Tapped;
			buttonNewGame.GestureRecognizers.Add(tapButtonNewGame);
			#endregion

			#region "GestureRecognizers"
			var tapBotaoZoomMais = new TapGestureRecognizer();
			tapBotaoZoomMais.Tapped += botaoZoomMais_Clicked;
			botaoZoomMais.GestureRecognizers.Add(tapBotaoZoomMais);

			var tapBotaoZoomMenos = new TapGestureRecognizer();
			tapBotaoZoomMenos.Tapped += botaoZoomMenos_Clicked;
			botaoZoomMenos.GestureRecognizers.Add(tapBotaoZoomMenos);

			var tapImagemCancelaConfig = new TapGestureRecognizer();
			tapImagemCancelaConfig.Tapped += imagemCancelaConfig_Tapped;
			imagemCancelaConfig.GestureRecognizers.Add(tapImagemCancelaConfig);

			var tapImagemConfirmaConfig = new TapGestureRecognizer();
			tapImagemConfirmaConfig.Tapped += imagemConfirmaConfig_Tapped;
			imagemConfirmaConfig.GestureRecognizers.Add(tapImagemConfirmaConfig);

			var tapImagemAddRemovePlayer2 = new TapGestureRecognizer();
			tapImagemAddRemovePlayer2.Tapped += imagemAddRemovePlayer2_Tapped;
			imagemAddRemovePlayer2.GestureRecognizers.Add(tapImagemAddRemovePlayer2);

			var tapImagemAddRemovePlayer3 = new TapGestureRecognizer();
			tapImagemAddRemovePlayer3.Tapped += imagemAddRemovePlayer3_Tapped;
			imagemAddRemovePlayer3.GestureRecognizers.Add(tapImagemAddRemovePlayer3);

			var tapImagemAddRemovePlayer4 = new TapGestureRecognizer();
			tapImagemAddRemovePlayer4.Tapped += imagemAddRemovePlayer4_Tapped;
			imagemAddRemovePlayer4.GestureRecognizers.Add(tapImagemAddRemovePlayer4);

			var tapImagemEscolhePlayer1 = new TapGestureRecognizer();
			tapImagemEscolhePlayer1.Tapped += imagemEscolhePlayer_Tapped;
			imagemEscolhePlayer1.GestureRecognizers.Add(tapImagemEscolhePlayer1);

			var tapImagemEscolhePlayer2 = new TapGestureRecognizer();
			tapImagemEscolhePlayer2.Tapped += imagemEscolhePlayer_Tapped;
			imagemEscolhePlayer2.GestureRecognizers.Add(tapImagemEscolhePlayer2);

			var tapImagemEscolhePlayer3 = new TapGestureRecognizer();
			tapImagemEscolhePlayer3.Tapped += imagemEscolhePlayer_Tapped;
			imagemEscolhePlayer3.GestureRecognizers.Add(tapImagemEscolhePlayer3);

			var tapImagemEscolhePlayer4 = new TapGestureRecognizer();
			tapImagemEscolhePlayer4.Tapped += imagemEscolhePlayer_Tapped;
			imagemEscolhePlayer4.GestureRecognizers.Add(tapImagemEscolhePlayer4);

			var tapImagemSendReadPlayer1 = new TapGestureRecognizer();
			tapImagemSendReadPlayer1.Tapped += imagemSendReadPlayer1_Tapped;
			imagemSendReadPlayer1.GestureRecognizers.Add(tapImagemSendReadPlayer1);

			var tapImagemSendReadPlayer2 = new TapGestureRecognizer();
			tapImagemSendReadPlayer2.Tapped += imagemSendReadPlayer2_Tapped;
			imagemSendReadPlayer2.GestureRecognizers.Add(tapImagemSendReadPlayer2);

			var tapImagemSendReadPlayer3 = new TapGestureRecognizer();
			tapImagemSendReadPlayer3.Tapped += imagemSendReadPlayer3_Tapped;
			imagemSendReadPlayer3.GestureRecognizers.Add(tapImagemSendReadPlayer3);

			var tapImagemSendReadPlayer4 = new TapGestureRecognizer();
			tapImagemSendReadPlayer4.Tapped += imagemSendReadPlayer4_Tapped;
			imagemSendReadPlayer4.GestureRecognizers.Add(tapImagemSendReadPlayer4);

			var tapImagemPlayer2 = new TapGestureRecognizer();
			tapImagemPlayer2.Tapped += ImagemPlayer2Tap_Tapped;
			imagemPlayer2.GestureRecognizers.Add(tapImagemPlayer2);

			var tapImagemPlayer3 = new TapGestureRecognizer();
			tapImagemPlayer3.Tapped += ImagemPlayer3Tap_Tapped;
			imagemPlayer3.GestureRecognizers.Add(tapImagemPlayer3);

			var tapImagemPlayer4 = new TapGestureRecognizer();
			tapImagemPlayer4.Tapped += ImagemPlayer4Tap_Tapped;
			imagemPlayer4.GestureRecognizers.Add(tapImagemPlayer4);

			var tapImageRepair = new TapGestureRecognizer();
			tapImageRepair.Tapped += imageRepairTap_Tapped;
			imageRepair.GestureRecognizers.Add(tapImageRepair);

			var tapButtonHelp = new TapGestureRecognizer();
			tapButtonHelp.Tapped += buttonHelpTap_Tapped;
			ButtonHelp.GestureRecognizers.Add(tapButtonHelp);
			#endregion

			//Obtém referências do serviço para servico do picker (somente Android)
			servicoPhoto = DependencyService.Get<IPhoto>();
			// The service instances come from DependencyService and hold these handlers. Each new
			// Page1 adds one more subscription.
			servicoPhoto.TextSelected += ServicoPhoto_TextSelected;

			//Obtém referências do serviço para falar algo na tela
			servicoSpeech = DependencyService.Get<ISpeech>();
			servicoSpeech.SpeechToText += ServicoSpeech_SpeechToText;

			//Obtém referência do serviço de preferências locais
			localSettings = DependencyService.Get<IPlatformPreferences>();

			//Insere o banner no cabeçalho da página
			var banner = new MyBanner();
			// Inserting at index 0 places the banner before the children already in the header.
			painelCabecalho.Children.Insert(0, banner);

			listaCaracteres = new Dictionary<string, string>();
			listaValoresCaracteres = new List<string>();
			listaValoresCaracteres2 = new List<string>();
			listaCaracteresLixo = new List<string>();

			//Calcula o índice inicial de configuração que será carregado, baseado na data
			chave = DateTime.Now.Day;
			// The day of the month (1 to 31) becomes a starting index from 0 to 23. Days 1 to 24
			// give 0 to 23, and days 25 to 31 wrap to 1 to 7. For example, day 28 gives 28 - 24 =
			// 4.
			indiceInicial = chave - 1;
			if (indiceInicial > 23)
				indiceInicial = chave - 24;

			// A missing or unparsable value leaves configQtdJogadores at its default of 1, because
			// the parse exception is swallowed.
			try
			{
				if (localSettings.GetSettings("configQtdJogadores") != null)
					configQtdJogadores = int.Parse(localSettings.GetSettings("configQtdJogadores").ToString());
			}
			catch (Exception)
			{
			}

			// The saved configuration is restored only when more than one player is configured.
			// With a single player, the day-based index is always used.
			if (configQtdJogadores > 1)
			{
				if (localSettings.GetSettings("configuracaoAtual") != null)
				{
					// Unlike the player-count read above, this parse has no try/catch, so an
					// unparsable saved value throws out of the constructor.
					configuracaoAtual = int.Parse(localSettings.GetSettings("configuracaoAtual").ToString());
					// This is async void and not awaited, so the constructor continues while the
					// alert is still open. configuracaoAtual is already set before the call, so
					// the alert shows the restored value, and only when it differs from today's.
					if (configuracaoAtual != indiceInicial)
						VerificaConfiguracaoAtual();
				}
				else
				{
					configuracaoAtual = indiceInicial;
				}
			}
			else
			{
				configuracaoAtual = indiceInicial;
			}

			ConfiguracaoInicial();

			//Chama o método que irá preencher a tabela de caracteres criptografados para o jogo cego
			TabelaCaracteres();

			// The counter is seeded with "0" only when no value has been saved yet, so an existing
			// count is never reset here.
			if (localSettings.GetSettings("imageRepairQtd") == null)
				localSettings.SaveSettings("imageRepairQtd", "0");
		}

		private async void VerificaConfiguracaoAtual()
		{
			await DisplayAlert("atencao", "No jogo atual você jogou com uma configuração diferente da configuração atual. Nesse jogo você jogou com a configuração: " + configuracaoAtual, "OK");
		}

		/// <summary>
		/// Método que zera o contador de tentativas erradas.
		/// </summary>
		private void ExibeVideo()
		{
			// This only resets the wrong-attempt counter. Nothing else changes.
			contadorTentativasErradas = 0;
		}

		/// <summary>
		/// Método que realiza a criptografia da string que recebe por parâmetros.
		/// </summary>
		/// <param name="xmlConfig">xml com as informações do jogo a serem criptografadas</param>
		private string Criptografar(string xmlConfig)
		{
			// xmlConfigFinal is shared with Descriptografar. It is cleared on every call, and the
			// returned string is a separate copy that later calls do not change.
			xmlConfigFinal.Clear();
			xmlConfigFinal.Append(xmlConfig);

			foreach (var textoCripto in listaCaracteres)
			{
				xmlConfigFinal.Replace(textoCripto.Value, EncriptaComChave(textoCripto.Value));
			}

			return xmlConfigFinal.ToString();
		}

		/// <summary>
		/// Método que realiza a descriptografia do xml que recebe por parâmetros.
		/// </summary>
		/// <param name="xmlConfig">xml com as informações do jogo a serem descriptografadas</param>
		private string Descriptografar(string xmlConfig)
		{
			// This uses the same shared buffer as Criptografar, so it is cleared before the input
			// is loaded.
			xmlConfigFinal.Clear();
			xmlConfigFinal.Append(xmlConfig);

			// Filler characters must be stripped before decoding. Otherwise a filler character
			// stuck to an encoded piece would keep that piece from matching a key in
			// listaCaracteres.
			foreach (var caractereLixo in listaCaracteresLixo)
			{
				xmlConfigFinal.Replace(caractereLixo, "");
			}

			foreach (var textoCripto in listaCaracteres)
			{
				xmlConfigFinal.Replace(textoCripto.Key, DecriptaComChave(textoCripto.Key));
			}

			return xmlConfigFinal.ToString();
		}

		private string EncriptaComChave(string pedaco)
		{
			// If several entries share the same value, the loop below keeps the key of the last
			// match.
			var resQuery = from t in listaCaracteres where t.Value == pedaco select t;

			string chave = "";
			foreach (var item in resQuery)
			{
				chave = item.Key;
			}

			int indice = listaValoresCaracteres.IndexOf(chave);
			// Each encoded piece gets one random filler character appended. Next(0, 23) returns an
			// index from 0 to 22, so listaCaracteresLixo must hold at least 23 entries. A new
			// Random is seeded from the clock ticks on every call, so calls made within the same
			// tick get the same filler.
			return listaValoresCaracteres2[indice] + listaCaracteresLixo[new Random((int)DateTime.Now.Ticks).Next(0, 23)];
		}

		private string DecriptaComChave(string pedaco)
		{
			// If pedaco is not in listaValoresCaracteres2, IndexOf returns -1 and the index on the
			// next line throws ArgumentOutOfRangeException.
			var indice1 = listaValoresCaracteres2.IndexOf(pedaco);
			var chave = listaValoresCaracteres[indice1];
			// The key comes from listaValoresCaracteres, so it must also exist in listaCaracteres,
			// or the indexer throws KeyNotFoundException.
			return listaCaracteres[chave];
		}
	}
}
