/*
 * Loads DominoesSOLO.txt through ISaveLoad, decrypts it and parses it as XML; any failure resets
 * configuracaoAtual to indiceInicial.
 */
using System;

using Xamarin.Forms;
using System.Xml.Linq;
using System.Runtime.CompilerServices;

namespace CalraNex
{
	public partial class Page1 : ContentPage
	{
		async void CarregaDicionario()
		{
			try
			{
				string conteudo;
				conteudo = DependencyService.Get<ISaveLoad>().LoadText("DominoesSOLO.txt");
				conteudo = Descriptografar(conteudo);
				// Malformed text throws here and reaches the catch.
				XDocument.Parse(conteudo);
			}
			catch (Exception)
			{
				configuracaoAtual = indiceInicial;
			}
		}
	}
}
