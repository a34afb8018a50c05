// Stand-in for the Xbox 360 Guide of XNA's GamerServices, which MonoGame does not have: it holds only
// what GameConsole calls, and its keyboard input is the plainest one, a line read from standard input.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        //true from BeginShowKeyboardInput until EndShowKeyboardInput
        public static bool IsVisible { get; private set; }

        /// <summary>
        /// Ignores defaultText, which XNA shows as the starting text of the input.
        /// </summary>
        public static IAsyncResult BeginShowKeyboardInput(PlayerIndex player, string title, string description, string defaultText, AsyncCallback callback, object state)
        {
            IsVisible = true;
            Console.WriteLine(title + ": " + description);
            //null at the end of input, as when the player cancels
            Task<string> input = Task.Factory.StartNew(s => Console.ReadLine(), state);
            //the callback runs on a pool thread, where what it throws ends the game
            if (callback != null)
                input.ContinueWith(t => ThreadPool.QueueUserWorkItem(_ => callback(t)));
            return input;
        }

        public static string EndShowKeyboardInput(IAsyncResult result)
        {
            IsVisible = false;
            return ((Task<string>)result).Result;
        }
    }
}
