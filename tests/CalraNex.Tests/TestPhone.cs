using System;
using System.IO;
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

        public static T Get<T>(this Phone phone, string name) where T : Element => phone.Page.FindByName<T>(name);

        public static string Source(this Phone phone, string name) => (phone.Get<Image>(name).Source as FileImageSource)?.File;
    }
}
