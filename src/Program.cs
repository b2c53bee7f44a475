namespace RPGTest
{
#if WINDOWS || XBOX
    static class Program
    {
        /// <summary>
        /// 	アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        static void Main(string[] args)
        {
            using (Game1 game = new Game1())
            {
                game.Run();
            }
        }
    }
#endif
}
