// Stand-in for the phone's screen and touch: commands read from the input tap, type into and show
// the page's named elements, answer its alerts and speak into the microphone.
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace CalraNex.StandIn
{
    /// <summary>
    /// Commands: "tap NAME", "type NAME TEXT", "show", "say TEXT", "quit". A tap on an element that
    /// is hidden, or inside something hidden, is refused, as on a screen.
    /// </summary>
    public class Screen
    {
        readonly Phone phone;
        readonly Dictionary<Element, string> names = new Dictionary<Element, string>();

        public Screen(Phone phone)
        {
            this.phone = phone;
            foreach (FieldInfo campo in typeof(Page1).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
            {
                if (campo.GetCustomAttribute<GeneratedCodeAttribute>() != null && campo.GetValue(phone.Page) is Element elemento)
                {
                    names[elemento] = campo.Name;
                }
            }
        }

        /// <summary>
        /// Reads and runs commands until "quit" or the end of the input.
        /// </summary>
        public void Run()
        {
            string linha;
            while ((linha = phone.Input.ReadLine()) != null && linha.Trim() != "quit")
            {
                Execute(linha);
            }
        }

        public void Execute(string linha)
        {
            phone.Activate();
            string[] partes = linha.Trim().Split(new[] { ' ' }, 3);
            try
            {
                switch (partes[0])
                {
                    case "":
                        break;
                    case "tap":
                        Tap(partes[1]);
                        break;
                    case "type":
                        ((Entry)Find(partes[1])).Text = partes.Length > 2 ? partes[2] : "";
                        break;
                    case "show":
                        Show(phone.Page.Content);
                        break;
                    case "say":
                        phone.Hear(linha.Trim().Substring(3).Trim());
                        break;
                    default:
                        phone.Output.WriteLine("unknown command: " + partes[0] + " (tap NAME, type NAME TEXT, show, say TEXT, quit)");
                        break;
                }
                phone.RunLater();
            }
            catch (Exception ex)
            {
                phone.Output.WriteLine("error: " + ex.Message);
            }
        }

        /// <summary>
        /// The alert dialog: prints it and takes the next input word as the button pressed.
        /// </summary>
        public void Alert(AlertArguments alerta)
        {
            phone.Output.WriteLine("alert: " + alerta.Title + " / " + alerta.Message + " [" + (alerta.Accept == null ? "" : alerta.Accept + " | ") + alerta.Cancel + "]");
            string resposta = phone.Input.ReadLine()?.Trim();
            alerta.SetResult(alerta.Accept != null && string.Equals(resposta, alerta.Accept, StringComparison.OrdinalIgnoreCase));
        }

        View Find(string nome)
        {
            return phone.Page.FindByName<View>(nome) ?? throw new ArgumentException("no element named " + nome);
        }

        void Tap(string nome)
        {
            View elemento = Find(nome);
            for (Element e = elemento; e != null; e = e.Parent)
            {
                if (e is VisualElement visual && !IsShown(visual))
                {
                    phone.Output.WriteLine(nome + " is hidden");
                    return;
                }
            }
            foreach (TapGestureRecognizer toque in elemento.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
            {
                toque.SendTapped(elemento);
            }
        }

        /// <summary>
        /// Visible, and not in a grid column of no width.
        /// </summary>
        static bool IsShown(VisualElement elemento)
        {
            if (!elemento.IsVisible)
            {
                return false;
            }
            int coluna = Grid.GetColumn(elemento);
            return !(elemento.Parent is Grid grade && coluna < grade.ColumnDefinitions.Count
                && grade.ColumnDefinitions[coluna].Width.IsAbsolute && grade.ColumnDefinitions[coluna].Width.Value == 0);
        }

        /// <summary>
        /// The image file, and for a hand tile the pips its art shows: tiles 1 to 28 are the
        /// double-six set in order (0-0, 0-1, ..., 0-6, 1-1, ..., 6-6).
        /// </summary>
        static string Art(string arquivo)
        {
            var numero = System.Text.RegularExpressions.Regex.Match(arquivo ?? "-", @"^Pedra(\d+)\.png$");
            if (!numero.Success)
            {
                return arquivo ?? "-";
            }
            int n = int.Parse(numero.Groups[1].Value);
            for (int a = 0; a <= 6; a++)
            {
                for (int b = a; b <= 6; b++)
                {
                    if (--n == 0)
                    {
                        return arquivo + " (" + a + "-" + b + ")";
                    }
                }
            }
            return arquivo;
        }

        void Show(Element elemento)
        {
            if (elemento is VisualElement visual && !IsShown(visual))
            {
                return;
            }
            // An image with no file shows nothing.
            bool vazia = elemento is Image semArte && semArte.Source == null;
            if ((names.TryGetValue(elemento, out string nome) || elemento is MyBanner) && !vazia)
            {
                string texto = nome ?? "MyBanner (ad)";
                if (elemento is Label label)
                {
                    texto += " \"" + label.Text + "\"";
                }
                if (elemento is Entry entry)
                {
                    texto += " \"" + entry.Text + "\"";
                }
                if (elemento is Image imagem)
                {
                    texto += " " + Art((imagem.Source as FileImageSource)?.File);
                }
                if (elemento is VisualElement escalado && escalado.Scale != 1)
                {
                    texto += " scale " + escalado.Scale.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture);
                }
                phone.Output.WriteLine(texto);
            }
            foreach (Element filho in ((IElementController)elemento).LogicalChildren)
            {
                Show(filho);
            }
        }
    }
}
