// Stand-in for the Xbox 360 Guide of XNA's GamerServices, which MonoGame does not have: it holds only
// what GameConsole calls, and its keyboard input is the plainest one, a line read from standard input.
using System;
using System.Threading.Tasks;

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        //true from BeginShowKeyboardInput until EndShowKeyboardInput
        public static bool IsVisible { get; private set; }

        public static IAsyncResult BeginShowKeyboardInput(PlayerIndex player, string title, string description, string defaultText, AsyncCallback callback, object state)
        {
            IsVisible = true;
            Console.WriteLine(title + ": " + description);
            //the default text at the end of input
            Task<string> input = Task.Factory.StartNew(s => Console.ReadLine() ?? defaultText, state);
            if (callback != null)
                input.ContinueWith(t => callback(t));
            return input;
        }

        public static string EndShowKeyboardInput(IAsyncResult result)
        {
            IsVisible = false;
            return ((Task<string>)result).Result;
        }
    }
}
