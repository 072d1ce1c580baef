using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using CalraNex.StandIn;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CalraNex.Tests
{
    /// <summary>
    /// Starts App on the stand-in phone as the program does, and types the screen's commands.
    /// </summary>
    static class TestPhone
    {
        public static Phone Start(string dataFolder = null, params string[] input)
        {
            dataFolder = dataFolder ?? Path.Combine(Path.GetTempPath(), "calranex-" + Guid.NewGuid().ToString("N"));
            return new Phone(dataFolder, new StringReader(string.Join("\n", input)), new StringWriter());
        }

        /// <summary>
        /// Runs the lines as typed input and returns what the phone printed meanwhile.
        /// </summary>
        public static string Run(this Phone phone, params string[] lines)
        {
            var output = ((StringWriter)phone.Output).GetStringBuilder();
            int start = output.Length;
            phone.Input = new StringReader(string.Join("\n", lines));
            phone.Screen.Run();
            string printed = output.ToString(start, output.Length - start);
            Assert.DoesNotContain("error:", printed);
            return printed;
        }

        /// <summary>
        /// The pips of tile n: the double-six set in order, 0-0, 0-1, ..., 6-6.
        /// </summary>
        public static string Pips(int n) => Enumerable.Range(0, 7).SelectMany(a => Enumerable.Range(a, 7 - a).Select(b => a + "" + b)).ElementAt(n - 1);

        public static int Tile(string pips) => Enumerable.Range(1, 28).First(n => Pips(n) == pips || Pips(n) == new string(pips.Reverse().ToArray()));

        /// <summary>
        /// A tile whose pips are neither of the given ones.
        /// </summary>
        public static int Unfitting(string pips) => Enumerable.Range(1, 28).First(n => !Pips(n).Intersect(pips).Any());

        public static int Number(Image image) => int.Parse(image.ClassId.Substring(1));

        /// <summary>
        /// The tile numbers shown in the hand ("imagemPedra") or the boneyard ("imagemMorto").
        /// </summary>
        public static int[] Tiles(this Phone phone, string prefix) =>
            Enumerable.Range(1, 28).Select(c => phone.Get<Image>(prefix + c)).Where(i => i.Source != null).Select(Number).ToArray();

        /// <summary>
        /// All 28 tiles in one line of play: tile k of the line has pips k and k + 1 of this string.
        /// </summary>
        public static string Chain(int k) => "00112233445566024613503625140".Substring(k, 2);

        /// <summary>
        /// Puts tile n in hand column (1-based), as a deal would.
        /// </summary>
        public static void Deal(this Phone phone, int column, int n)
        {
            phone.Get<Grid>("gridPedrasPrincipal").ColumnDefinitions[column - 1].Width = new GridLength(1, GridUnitType.Star);
            phone.Get<Image>("imagemPedra" + column).Source = "Pedra" + n + ".png";
            phone.Get<Image>("imagemPedra" + column).ClassId = "0" + n;
        }

        public static void EmptyHandFrom(this Phone phone, int column)
        {
            for (int c = column; c <= 7; c++)
            {
                phone.Get<Image>("imagemPedra" + c).Source = null;
            }
        }

        /// <summary>
        /// The page's listaFinalPedrasSelecionadas: each tile's pips, "" once played.
        /// </summary>
        public static List<string> Unplayed(this Phone phone) =>
            (List<string>)typeof(Page1).GetField("listaFinalPedrasSelecionadas", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(phone.Page);

        public static T Get<T>(this Phone phone, string name) where T : Element => phone.Page.FindByName<T>(name);

        public static string Source(this Phone phone, string name) => (phone.Get<Image>(name).Source as FileImageSource)?.File;
    }
}
