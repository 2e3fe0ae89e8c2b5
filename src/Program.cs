/*
 * Starts a Discord presence timed from now, then sets each standard-input line as its state until
 * input ends.
 */
using DiscordRPC;
using System;

namespace GALROTIX
{
    internal class Program
    {
        public static void Main(string[] args)
        {
            // Any other or extra argument turns watching off.
            bool watching = args.Length == 1 && args[0] == "--watching";

            DiscordRPc.rpctimestamp = Timestamps.Now;
            DiscordRPc.InitializeRPC();

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                DiscordRPc.SetState(line, watching);
            }

            DiscordRPc.client.Dispose();
        }
    }
}
