using System;

namespace Player
{
    public static class Program
    {
        public static void Main()
        {
            var host = new Host();
            Console.WriteLine(host.Start());
            string line;
            while (!host.Quit && (line = Console.ReadLine()) != null)
            {
                string output = host.Step(line);
                if (output.Length > 0)
                {
                    Console.WriteLine(output);
                }
            }
        }
    }
}
