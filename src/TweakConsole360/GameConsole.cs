using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;

namespace TweakConsole
{
    /// <summary>
    /// A drawable component that shows an on-screen console for assigning registered tweakables and
    /// calling registered functions by name. The registries and output lines are static, so every
    /// instance shares them.
    /// </summary>
    public class GameConsole : DrawableGameComponent
    {
        //this is the scale of the console text
        public static float TextScale = 1.5f;
        //change this to make the text bigger/smaller
        
        public static SpriteFont Font;

        /// <summary>
        /// A 2x2 white texture tinted by the draw colour, used for every filled rectangle and for
        /// the caret.
        /// </summary>
        Texture2D texWhite;

        //Current alpha (fading multiplier)
        float alpha = 0;

        //disable the console by default
        bool enabled = false;

        GraphicsDevice graphicsDevice;

        bool togglePressed = false;
        /// <summary>
        /// Starting true means a toggle key or button already held when the game starts does not
        /// open the console until it has been released once.
        /// </summary>
        bool lastTogglePressed = true;

        //change this to make the key you press to open/close the console
        public static Keys? ToggleEnableKey = Keys.OemTilde; //~

        /// <summary>
        /// Null turns off the gamepad toggle; ToggleEnableKey works the same way for the keyboard.
        /// </summary>
        public static Buttons? ToggleEnableButton = Buttons.Back;

        /// <summary>
        /// Null turns off opening the system keyboard from a gamepad.
        /// </summary>
        public static Buttons? EnterTextButton = Buttons.A; //for entering text
        
        SpriteBatch spriteBatch;
        
        //is the console visible?
        public bool IsVisible { get { return enabled; } }

        //the text visible in the display
        static List<string> ConsoleWindowText = new List<string>();

        //the text inputted
        string inputStr = "";

        //timer for the blinking cursor
        float cursorTimer;

        //the 'Alphabet' of the console
        string Alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz _1234567890=.,():";

        //data for when selecting a tweakable
        static Dictionary<string, Tweakable> Tweakables = new Dictionary<string, Tweakable>();
        static Dictionary<string, ConsoleDelegate> Functions = new Dictionary<string, ConsoleDelegate>();
        /// <summary>
        /// Autocomplete text: "Name = value" for tweakables and "Name()" for functions, kept
        /// sorted.
        /// </summary>
        static List<string> VarNames = new List<string>();

        

        public GameConsole(Game game)
            : base(game)
        {
            // Game.GraphicsDevice is read only here, so the console must be created after the
            // device exists.
            graphicsDevice = Game.GraphicsDevice;
            AddFunction("Echo", WriteLine); //add the function 'Echo' to echo a string to the WriteLine() function.
            
        }

        //"key bindings"
        static char[] MyChars = 
        { 
            'a','b','c','d','e','f','g','h','i',
            'j','k','l','m','n','o','p','q','r',
            's','t','u','v','w','x','y','z','.',',',
            '=','-',
            ' ',
            '1','2','3','4','5','6','7','8','9',
            '0',';'
        };

        /// <summary>
        /// Parallel to MyChars: the character for MyKeys[i] is MyChars[i], so both arrays must keep
        /// the same order and length (42 entries each).
        /// </summary>
        static Keys[] MyKeys = 
        {
            Keys.A,Keys.B,Keys.C,Keys.D,Keys.E,Keys.F,Keys.G,Keys.H,Keys.I,
            Keys.J,Keys.K,Keys.L,Keys.M,Keys.N,Keys.O,Keys.P,Keys.Q,Keys.R,
            Keys.S,Keys.T,Keys.U,Keys.V,Keys.W,Keys.X,Keys.Y,Keys.Z,Keys.OemPeriod,
            Keys.OemComma,
            Keys.OemPlus,
            Keys.OemMinus,
            Keys.Space,
            Keys.D1,Keys.D2,Keys.D3,Keys.D4,Keys.D5,Keys.D6,Keys.D7,Keys.D8,Keys.D9,
            Keys.D0,Keys.OemSemicolon
        };
        
        //called when loading
        protected override void LoadContent()
        {
            texWhite = new Texture2D(graphicsDevice, 2, 2);
            Color[] data = new Color[4];
            for (int i = 0; i < data.Length; i++)
                data[i] = Color.White;
            texWhite.SetData(data);
            spriteBatch = new SpriteBatch(Game.GraphicsDevice);
            base.LoadContent();
        }

        //used in updating information about the console
        static TweakFloat ConsoleX = new TweakFloat("Console_X",0.4f);
        /// <summary>
        /// ConsoleX and these two fields are static initialisers whose TweakFloat constructors call
        /// AddTweakable. Static fields initialise in textual order, so these must stay below
        /// Tweakables, Functions and VarNames, or they would meet null collections.
        /// </summary>
        static TweakFloat ConsoleWidth = new TweakFloat("Console_Width",0.5f);
        static TweakFloat ConsoleHeight = new TweakFloat("Console_Height",0.8f);
        
        /// <summary>
        /// Holds the previous frame's keyboard. On the first frame its default has no keys down, so
        /// any key held then counts as just pressed.
        /// </summary>
        KeyboardState oldKBS;

        //called to update everything
        public override void Update(GameTime gameTime)
        {
            KeyboardState kbs = Keyboard.GetState();
            //if the console is enabled...
            if (enabled)
            {
                //alpha increases with time
                alpha += (float)gameTime.ElapsedGameTime.TotalSeconds * 10f;
                //maximum = 1
                if (alpha > 1)
                    alpha = 1;
            }
            else
            {
                //otherwise, fade the console away.
                alpha -= (float)gameTime.ElapsedGameTime.TotalSeconds * 10f;
                // At 10 per second a full fade takes 0.1 s; at 60 frames per second alpha moves
                // about 0.167 per frame.
                if (alpha < 0)
                    alpha = 0;
            }

            if (enabled) //if the console is enabled...
            {
                // Typing is ignored while the system guide or keyboard is showing.
                if (!Guide.IsVisible)
                {
                    //assume 'shift' isn't being pressed
                    bool shift = false;
                    //but check if it is
                    if (kbs.IsKeyDown(Keys.LeftShift) || kbs.IsKeyDown(Keys.RightShift))
                    {
                        //if it is, shift is true
                        shift = !shift;
                    }
                    //assume no key was pressed this frame.
                    char? added = null;
                    //for each of all potential keys...

                    for (int i = 0; i < MyKeys.Length; i++)
                    {
                        //if the key was just pressed this frame
                        if (kbs.IsKeyDown(MyKeys[i]) && oldKBS.IsKeyUp(MyKeys[i]))
                        {
                            //get the character
                            char ch = MyChars[i];
                            //if it is a letter...
                            if (ch > 96 && ch < 123)
                            {
                                //but shift is down, make it a capital letter by subtracting 32
                                if (shift)
                                    ch = (char)(ch - 32);
                            }
                            // ; <=> : is needed-- OemSemicolon doesn't properly convert, as ':' requires shift.
                            if (ch == ';')
                                if (shift)
                                    ch = ':';
                            // - <=> _ is needed, underscores are helpful in variable names.
                            if (ch == '-')
                                if (shift)
                                    ch = '_';

                            // 9 <=> ( is needed, properly enters ()
                            if (ch == '9')
                                if (shift)
                                    ch = '(';
                            if (ch == '0')
                                if (shift)
                                    ch = ')';
                            
                            //if the 'Alphabet' of the console contains this letter, everything is fine.
                            if (Alphabet.Contains(ch))
                            {
                                //use the letter.
                                added = ch;
                                // Only the first new key in MyKeys order is taken each frame.
                                // Other keys pressed in the same frame are lost, because on the
                                // next frame they are no longer new. Characters outside Alphabet,
                                // such as an unshifted '-' or ';', fall through so a later key in
                                // the list can still be tried.
                                break; //don't let the loop continue along, or else the game will get confused.
                            }
                        }
                    }
                    //if nothing was added, but backspace was pressed...
                    if (!added.HasValue)
                    {
                        //erase last character!
                        if (kbs.IsKeyDown(Keys.Back)
                            && oldKBS.IsKeyUp(Keys.Back))
                        {
                            // Backspace is carried as the 0x8 character and is taken only when no
                            // printable key was new this frame. A character and a backspace in the
                            // same frame keep the character.
                            added = (char)(0x8);
                        }
                    }

                    //if a key was pressed...
                    if (added.HasValue)
                    {
                        if (added.Value == (char)0x8)
                        {
                            //if there are characters left to delete, prevent an exception if you keep hitting backspace...
                            if (inputStr.Length > 0)
                            {
                                //cut out the last character of the string.
                                inputStr = inputStr.Substring(0, inputStr.Length - 1);
                            }
                        }
                        else
                        {
                            //add the character to the input string.
                            inputStr += added.Value;
                        }
                    }
                    //if enter is pressed do whatever the input string is...
                    if (kbs.IsKeyDown(Keys.Enter) && oldKBS.IsKeyUp(Keys.Enter))
                    {
                        
                        //if nothing was entered, nothing is echoed and no command is run.
                        if (inputStr.Trim().ToLower().Length > 0)
                        {
                            // Whitespace-only input stays in the box instead of being cleared. The
                            // echo comes first so command output appears below it, and the box is
                            // emptied before the command runs.
                            string str = inputStr.Trim();
                            //echo inputted string
                            this.WriteLineUser(inputStr.Trim());
                            //do the command
                            inputStr = "";
                            this.DoCommand(str);
                        }
                    }
                }
            }
            //the cursor blinks on/off every second
            cursorTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (cursorTimer > 1)
            {
                // Subtracting keeps the leftover time, so the blink period stays one second even
                // when a frame overshoots.
                cursorTimer -= 1;
            }

            //turn off the toggle button
            togglePressed = false;
            //check the toggle key on the keyboard
            if (ToggleEnableKey.HasValue)
            {
                // Key and pad states are ORed, so holding any one source keeps the toggle down.
                togglePressed |= Keyboard.GetState().IsKeyDown(ToggleEnableKey.Value);
            }
            //this checks all player's gamepads to see if the toggle was pressed
            if (ToggleEnableButton.HasValue)
            {
                // PlayerIndex.One is 0, so counting up to Three covers all four pads.
                for (PlayerIndex pi = 0; pi <= PlayerIndex.Three; pi++)
                {
                    GamePadState padState = GamePad.GetState(pi);
                    if (padState.IsButtonDown(ToggleEnableButton.Value))
                    {
                        togglePressed = true;
                    }
                }
            }
            //toggle the console
            if (togglePressed && !lastTogglePressed)
            {
                // The console flips only on the frame the toggle goes from up to down, so holding
                // it does not flicker the console.
                enabled = !enabled;
            }
            //if the console is enabled, check all buttons for the "show text entering screen"
            if (enabled && EnterTextButton.HasValue)
            {
                for (PlayerIndex pi = 0; pi <= PlayerIndex.Three; pi++)
                {
                    GamePadState padState = GamePad.GetState(pi);
                    // Once the system keyboard is showing, no further requests are started for the
                    // remaining pads.
                    if (Guide.IsVisible) { break; }
                    if (padState.IsButtonDown(EnterTextButton.Value))
                    {
                        //show the console 360 keyboard input.
                        Guide.BeginShowKeyboardInput(pi, "Console Input", "Enter Console Command", "", EnterText, null);
                    }
                }
            }
            //used for toggling.
            lastTogglePressed = togglePressed;

            // Saved only after every check, so the next frame's edge tests compare against this
            // frame.
            oldKBS = kbs;
            base.Update(gameTime);
        }

        /// <summary>
        /// Any '=' makes the text an assignment, and that check comes before the call form. So
        /// "Echo(a=b)" is treated as an assignment to "echo(a" and runs nothing. Unknown names on
        /// either path, and values that fail to parse, are dropped with no message.
        /// </summary>
        private void DoCommand(string str)
        {
            //it's an assignment!
            if (str.IndexOf('=') >= 0)
            {
                //get up to the " = ", trim blank spaces, left can also be lowercase.
                string left = str.Substring(0, str.IndexOf('=')).Trim().ToLower();
                //the right stuff.
                string right = str.Substring(str.IndexOf('=') + 1).Trim();
                //does it exist?
                if (Tweakables.Keys.Contains(left))
                {
                    //get it.
                    Tweakable t = Tweakables[left];
                    //and based on which one it is, try to 'trim' it to the right size
                    if (t is TweakInt16)
                    {
                        try
                        {
                            // Text that is not a number or is out of range, such as 40000 for
                            // Int16, throws here and is swallowed, leaving the value unchanged.
                            short value = Int16.Parse(right);
                            (t as TweakInt16).SetValue(TweakingValues.Key, value);
                        }
                        catch (Exception)
                        {
                            //FAIL
                        }
                    }
                    else if (t is TweakInt32)
                    {
                        try
                        {
                            int value = Int32.Parse(right);
                            (t as TweakInt32).SetValue(TweakingValues.Key, value);
                        }
                        catch (Exception)
                        {
                            //FAIL
                        }
                    }
                    else if (t is TweakInt64)
                    {
                        try
                        {
                            long value = Int64.Parse(right);
                            (t as TweakInt64).SetValue(TweakingValues.Key, value);
                        }
                        catch (Exception)
                        {
                            //FAIL
                        }
                    }

                    else if (t is TweakUInt16)
                    {
                        try
                        {
                            ushort value = UInt16.Parse(right);
                            (t as TweakUInt16).SetValue(TweakingValues.Key, value);
                        }
                        catch (Exception)
                        {
                            //FAIL
                        }
                    }
                    else if (t is TweakUInt32)
                    {
                        try
                        {
                            uint value = UInt32.Parse(right);
                            (t as TweakUInt32).SetValue(TweakingValues.Key, value);
                        }
                        catch (Exception)
                        {
                            //FAIL
                        }
                    }
                    else if (t is TweakUInt64)
                    {
                        try
                        {
                            ulong value = UInt64.Parse(right);
                            (t as TweakUInt64).SetValue(TweakingValues.Key, value);
                        }
                        catch (Exception)
                        {
                            //FAIL
                        }
                    }
                    else if (t is TweakFloat)
                    {
                        try
                        {
                            float value = Single.Parse(right);
                            (t as TweakFloat).SetValue(TweakingValues.Key, value);
                        }
                        catch (Exception)
                        {
                            //FAIL
                        }
                    }
                    else if (t is TweakDouble)
                    {
                        try
                        {
                            double value = Double.Parse(right);
                            (t as TweakDouble).SetValue(TweakingValues.Key, value);
                        }
                        catch (Exception)
                        {
                            //FAIL
                        }
                    }

                    else if (t is TweakBoolean)
                    {
                        try
                        {
                            bool value = Boolean.Parse(right);
                            (t as TweakBoolean).SetValue(TweakingValues.Key, value);
                        }
                        catch (Exception)
                        {
                            //FAIL
                        }
                    }
                    //update the var names in the library
                    for (int i = 0; i < VarNames.Count; i++)
                    {
                        // The suggestion entry is found by its "Name = " prefix and rewritten from
                        // the current value, so after a failed parse it shows the unchanged value.
                        // The list is not re-sorted here.
                        if (VarNames[i].StartsWith(t.Name + " = "))
                        {
                            VarNames[i] = t.Name + " = " + t.GetValue();
                        }
                    }
                    //and end the routine.
                    return;
                }
            }
            //if we've formatted str right
            else if (str.IndexOf('(') >= 0 && str.IndexOf(')', str.IndexOf('(')) >= 0)
            {
                //get the function name
                string function = str.Substring(0, str.IndexOf('(')).Trim().ToLower();
                //get the parameters.
                string parameters = str.Substring(str.IndexOf('(') + 1).Trim();
                //remove the end ')', and empty space from the parameters...
                parameters = parameters.Substring(0, parameters.IndexOf(')')).Trim();
                //if the function exists, do it!
                if (Functions.Keys.Contains(function))
                {
                    // The function receives the trimmed text between the first '(' and the first
                    // ')' after it; anything after that ')' is ignored. For example, "Echo( hi )
                    // x" passes "hi".
                    Functions[function](parameters);
                }
            }
        }

        /// <summary>
        /// Callback for the system keyboard; entered text is handled the same way as pressing
        /// Enter. A null result runs nothing.
        /// </summary>
        void EnterText(IAsyncResult res)
        {
            //get the entered text
            string newString = Guide.EndShowKeyboardInput(res);

            if (newString != null && newString.Trim().ToLower().Length > 0)
            {
                //the trimmed string
                string trimmed = newString.Trim();
                //echo
                this.WriteLineUser(newString.Trim());
                //the command
                inputStr = "";
                this.DoCommand(trimmed);
            }
        }

        //draws text for the console
        public override void Draw(GameTime gameTime)
        {
            //the colours below are straight alpha, so blend them that way: a closed console draws nothing.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            //provides a template for determining where the actual console is located.
            float yPos = ((1 - ConsoleHeight) / 2);
            // Layout is in fractions of the viewport. At 1280x720 with X 0.4, Width 0.5 and Height
            // 0.8, yPos is 0.1 and the console is (512, 72, 640, 576). The text box is (537, 86,
            // 563, 468) and the input box is (537, 568, 588, 28). The input and OK rows are placed
            // from the screen centre, which matches because yPos centres the console vertically.
            Rectangle console = new Rectangle((int)(graphicsDevice.Viewport.Width * ConsoleX), (int)(graphicsDevice.Viewport.Height * yPos), (int)(graphicsDevice.Viewport.Width * ConsoleWidth), (int)(graphicsDevice.Viewport.Height * ConsoleHeight));
            Rectangle Text = new Rectangle((int)(graphicsDevice.Viewport.Width * (ConsoleX + ConsoleWidth * 0.04f)), (int)(graphicsDevice.Viewport.Height * (yPos + ConsoleHeight * 0.025f)), (int)(graphicsDevice.Viewport.Width * ConsoleWidth * 0.88f), (int)((graphicsDevice.Viewport.Height * ConsoleHeight) * 0.8125f));
            Rectangle inputText = new Rectangle((int)(graphicsDevice.Viewport.Width * (ConsoleX + ConsoleWidth * 0.04f)), (int)(graphicsDevice.Viewport.Height * (0.5f + ConsoleHeight * (0.3625f))), (int)(graphicsDevice.Viewport.Width * ConsoleWidth * 0.92f), (int)(graphicsDevice.Viewport.Height * (0.05f) * ConsoleHeight));
            Rectangle okButton = new Rectangle((int)(graphicsDevice.Viewport.Width * (ConsoleX + ConsoleWidth * (0.64f))), (int)(graphicsDevice.Viewport.Height * (0.5f + ConsoleHeight * 0.425f)), (int)(graphicsDevice.Viewport.Width * ConsoleWidth * 0.32f), (int)(graphicsDevice.Viewport.Height * ConsoleHeight * 0.05f));
            // Width is recomputed so the OK button's right edge equals the input box's right edge;
            // separate truncations could leave them a pixel apart. At 1280 wide the button spans
            // 921 to 1125.
            okButton = new Rectangle(okButton.X, okButton.Y, inputText.Right - okButton.X, okButton.Height);

            // The background is eight strips around the three boxes rather than one full
            // rectangle, so the translucent boxes blend over the game, not over the background.
            // Opacity tops out at 0.8 and follows the fade.
            Color bgColor = new Color(0.25f, 0.25f, 0.25f, 0.8f * alpha);
            Color tColor = new Color(0.40f, 0.40f, 0.40f, 0.8f * alpha);

            Color textColor = new Color(1, 1, 1, 1f * alpha);

            //draw the background around the boxes

            //part1 of background
            spriteBatch.Draw(texWhite, new Rectangle(console.X, console.Y, Text.X - console.X, console.Height), bgColor);
            //part2 of background
            spriteBatch.Draw(texWhite, new Rectangle(Text.Right, console.Y, console.Right - Text.Right, Text.Bottom - console.Y), bgColor);
            //part3 of background
            spriteBatch.Draw(texWhite, new Rectangle(Text.X, console.Y, Text.Width, Text.Y - console.Y), bgColor);
            //part4 of background
            spriteBatch.Draw(texWhite, new Rectangle(Text.X, Text.Bottom, console.Right - Text.X, inputText.Y - Text.Bottom), bgColor);
            //part5 of background
            spriteBatch.Draw(texWhite, new Rectangle(Text.X, inputText.Bottom, okButton.X - Text.X, console.Bottom - inputText.Bottom), bgColor);
            //part6 of background
            spriteBatch.Draw(texWhite, new Rectangle(inputText.Right, inputText.Y, console.Right - inputText.Right, console.Bottom - inputText.Y), bgColor);
            //part7 of background
            spriteBatch.Draw(texWhite, new Rectangle(okButton.X, inputText.Bottom, okButton.Width, okButton.Y - inputText.Bottom), bgColor);
            //part8 of background
            spriteBatch.Draw(texWhite, new Rectangle(okButton.X, okButton.Bottom, okButton.Width, console.Bottom - okButton.Bottom), bgColor);


            //Text box
            spriteBatch.Draw(texWhite, Text, tColor);
            //input box
            spriteBatch.Draw(texWhite, inputText, tColor);
            //ok button
            spriteBatch.Draw(texWhite, okButton, tColor);

            // An origin at half the measured size centres "OK" on the button, and the Height/600
            // scale keeps it the same fraction of the screen at any resolution.
            spriteBatch.DrawString(Font, "OK", new Vector2(okButton.Center.X, okButton.Center.Y), textColor, 0, Font.MeasureString("OK") / 2, graphicsDevice.Viewport.Height / 600f, SpriteEffects.None, 0);

            //draw all the lines
            for (int i = 0; i < ConsoleWindowText.Count; i++)
            {
                // Lines are 0.02 × Height × TextScale apart and drawn at Height/1536 × TextScale
                // scale. At 720 high with TextScale 1.5, that is 21.6 px apart at about 0.70
                // scale. The inset uses the viewport width on both axes.
                spriteBatch.DrawString(Font, ConsoleWindowText[i],
                    new Vector2(Text.X + graphicsDevice.Viewport.Width * 0.005f,
                    Text.Y + graphicsDevice.Viewport.Width * 0.005f + graphicsDevice.Viewport.Height * 0.02f * i * TextScale),
                    textColor, 0, Vector2.Zero, graphicsDevice.Viewport.Height / 1536f * TextScale, SpriteEffects.None, 0);
            }

            Vector2 inputSize = Font.MeasureString(inputStr);
            spriteBatch.DrawString(Font, inputStr,
                new Vector2(inputText.X +
                graphicsDevice.Viewport.Width * 0.005f, inputText.Center.Y),
                textColor, 0, new Vector2(0, inputSize.Y / 2), graphicsDevice.Viewport.Height / 600f, SpriteEffects.None, 0);

            // The caret is visible only while the timer is past 0.5, giving half a second on and
            // half off, and it follows the fade alpha.
            Color cursorClr = new Color(1f, 1f, 1f, (cursorTimer > 0.5f ? alpha : 0));

            // The caret's x offset multiplies the measured input width by the same Height/600
            // scale used to draw the input text, so the two scales must change together.
            spriteBatch.Draw(texWhite, new Rectangle((int)(inputText.X + graphicsDevice.Viewport.Width * 0.005f + (inputSize.X * (graphicsDevice.Viewport.Height / 600f))), inputText.Y, 1, inputText.Height), cursorClr);


            // Autocomplete relies on VarNames being sorted with the same string comparison that
            // CompareTo uses. Entries that sort before the typed prefix are skipped, the first one
            // that sorts after it ends the search, and matching depends on case. For "Con",
            // "Console_X = 0.4" is cut to "Con" and shown, while "Echo()" cut to "Ech" sorts after
            // it and stops the loop.
            if (inputStr.Length > 0)
            {
                int displayed = 0;

                for (int i = 0; i < VarNames.Count; i++)
                {
                    string name = VarNames[i];
                    string typed = inputStr;
                    if (name.Length < typed.Length)
                    {
                        typed = typed.Substring(0, name.Length);
                    }
                    if (typed.Length < name.Length)
                    {
                        name = name.Substring(0, typed.Length);
                    }
                    if (name.CompareTo(typed) >= 0)
                    {
                        if (name.CompareTo(typed) > 0)
                            break;
                        Vector2 nameSize = Font.MeasureString(VarNames[i]);
                        spriteBatch.DrawString(Font, VarNames[i],
                            new Vector2(inputText.X + graphicsDevice.Viewport.Width * 0.005f,
                            inputText.Center.Y + (1 + displayed) * 0.03f * graphicsDevice.Viewport.Height),
                            textColor, 0, new Vector2(0, nameSize.Y / 2), graphicsDevice.Viewport.Height / 768f, SpriteEffects.None, 0);
                        displayed++;
                        // At most five suggestions are drawn, each 0.03 × Height further below the
                        // input line.
                        if (displayed >= 5)
                            break;
                    }
                }
            }
            spriteBatch.End();

            base.Draw(gameTime);
        }

        /// <summary>
        /// Every Tweak constructor calls this. Names are keyed lower-cased and trimmed, so two
        /// tweakables that differ only in case or surrounding spaces make Dictionary.Add throw, and
        /// it throws before VarNames is touched. Sorting after each add keeps the autocomplete
        /// search valid.
        /// </summary>
        internal static void AddTweakable(Tweakable tb)
        {
            Tweakables.Add(tb.Name.ToLower().Trim(), tb);
            VarNames.Add(tb.Name + " = " + tb.GetValue());
            VarNames.Sort();
        }

        /// <summary>
        /// Keys are lower-cased but not trimmed, while calls are looked up trimmed, so a name with
        /// surrounding spaces can never be called. A repeated name throws, and since the
        /// constructor registers "Echo" in this static table, constructing a second GameConsole
        /// throws.
        /// </summary>
        public static void AddFunction(string FunctionName, ConsoleDelegate d)
        {
            Functions.Add(FunctionName.ToLower(), d);
            VarNames.Add(FunctionName + "()");
            VarNames.Sort();
        }

        void WriteLineUser(string str)
        {
            // The "User::" and "System::" prefixes set echoed input apart from program output.
            ConsoleWindowText.Add("User::" + str);
        }
        void WriteLineUser(object obj)
        {
            WriteLineUser(obj.ToString());
        }
        public static void WriteLine(string str)
        {
            ConsoleWindowText.Add("System::"+str);
        }
        public static void WriteLine(object obj)
        {
            WriteLine(obj.ToString());
        }
    }
}
