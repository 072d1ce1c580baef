// Stand-in for the phone's start-up: opens App on the data folder named on the command line and
// reads the screen's commands from the standard input.
using System;

namespace CalraNex.StandIn
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var phone = new Phone(args.Length > 0 ? args[0] : "data", Console.In, Console.Out);
            phone.Output.WriteLine("CalraNex started; commands: tap NAME, type NAME TEXT, show, say TEXT, quit");
            phone.Screen.Run();
        }
    }
}
