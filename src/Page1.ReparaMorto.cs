/*
 * Rebuilds the Morto grid from saved settings: it shows 21 columns, clears all 28 slots, then puts
 * an image in one slot for each number in "pedrasNoMorto2" and copies that setting to
 * "pedrasNoMorto".
 */
using System;
using Xamarin.Forms;

namespace CalraNex
{
    public partial class Page1 : ContentPage
    {
		
		private void ReparaMorto()
		{
			// Tornar as pedras do Morto visíveis
			for (int i = 0; i <= 20; i++)
				gridMorto.ColumnDefinitions[i].Width = new GridLength(1, GridUnitType.Star);
			
			// Zero width hides columns 21 to 27.
			for (int i = 21; i <=  27; i++)
				gridMorto.ColumnDefinitions[i].Width = new GridLength (0);

			for (int i = 0; i < 28; i++)
			{
				listaMorto[i].Source = null;
				// ClassId "0" marks an empty slot.
				listaMorto[i].ClassId = "0";
			}

			int n;
			string pedrasNoMorto2 = localSettings.GetSettings("pedrasNoMorto2").ToString();
			if (pedrasNoMorto2 != "")
			{
				string[] numbers = pedrasNoMorto2.Split (';');
				int coluna = 0;
				foreach (string num in numbers) 
				{
					n = int.Parse (num);

					// Slots fill in order, so "3;12" gives ClassId "03" in slot 0 and "012" in
					// slot 1.
					listaMorto [coluna].ClassId = "0" + n.ToString ();
					ImageSource foto = ImageSource.FromFile ("ImagemMorto.png");
					listaMorto[coluna].Source = foto;
					coluna++;
				}
			}
			localSettings.SaveSettings ("pedrasNoMorto", localSettings.GetSettings ("pedrasNoMorto2"));

		}

       	private void buttonHelpTap_Tapped(object sender, EventArgs e)
        {
			// The platform's URI handler opens the help page.
			Device.OpenUri(new Uri ("http://dominoes.example/help"));


        }
	}

}
