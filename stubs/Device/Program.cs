// Stand-in device: the start. It plays Android's part: creates the app's launcher activity and runs its
// lifecycle, then reads a person's commands from standard input and shows the page in front as text.
using System;

namespace StandIn.Device
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var phone = new Phone();
            Console.WriteLine(Launcher.Start(phone));
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim() == "quit")
                    break;
                try
                {
                    Console.WriteLine(phone.Execute(line));
                }
                catch (Exception e)
                {
                    Console.WriteLine("! " + e.Message);
                }
            }
            return 0;
        }
    }
}
