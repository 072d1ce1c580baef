using System;
using System.Collections.Generic;
using System.Linq;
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

		private void LimpaAzulMorto()
		{
		}

		private void GeraNovaPartida()
		{
		}

		private void Configurar()
		{
		}
	}
}
