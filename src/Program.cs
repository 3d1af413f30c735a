namespace KittyRun
{
#if WINDOWS || XBOX
    internal static class Program
    {
        static void Main(string[] args)
        {
            using (KittyRunGame game = new KittyRunGame())
            {
                game.Run();
            }
        }
    }
#endif
}
