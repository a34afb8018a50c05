/*
 * A ConsoleGame that is never started with Run: Player brings it up with one RunOneFrame, then
 * steps it by hand. Key events and virtual-pad button states go into SDL through its native
 * exports, and MonoGame's SDL loop is found by reflection and pumped on each Frame, after which
 * the console's Update runs directly. Results are read from GameConsole's private static lists and
 * from pixels of the console drawn into a render target.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using TweakConsole;

namespace TweakConsole360.Tests
{
    //a game that uses the console as the example does
    public class ConsoleGame : Game
    {
        /// <summary>
        /// Null until Initialize runs.
        /// </summary>
        public GameConsole Console;

        public ConsoleGame()
        {
            // The manager attaches itself to the game, so no reference to it is kept.
            new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
        }

        protected override void Initialize()
        {
            Console = new GameConsole(this);
            Components.Add(Console);
            base.Initialize();
        }

        protected override void LoadContent()
        {
            GameConsole.Font = Content.Load<SpriteFont>("Font");
        }
    }

    //the player at the keyboard and pad of one running ConsoleGame: keys and buttons go through SDL,
    //which MonoGame reads, and each frame runs the console's own Update
    public unsafe class Player : IDisposable
    {
        /// <summary>
        /// SDL keycodes: printable keys use their ASCII code, and LeftShift is scancode 225 with
        /// bit 30 set.
        /// </summary>
        public const int Return = 13, Backspace = 8, Tilde = 96, LeftShift = 0x400000E1;
        public const int ButtonA = 0, ButtonBack = 4;
        public static readonly Color Scene = Color.CornflowerBlue;
        /// <summary>
        /// The size of Picture's render target, and the scale At uses to turn fractions into
        /// pixels.
        /// </summary>
        public const int Width = 800, Height = 600;

        public readonly ConsoleGame Game = new ConsoleGame();
        readonly object platform;
        readonly MethodInfo sdlRunLoop;
        readonly delegate* unmanaged<byte*, int> pushEvent;
        readonly delegate* unmanaged<IntPtr, int, byte, int> setVirtualButton;
        readonly IntPtr pad;

        public Player()
        {
            // The first RunOneFrame runs Initialize and LoadContent, so Console and GraphicsDevice
            // exist before the reflection and Frame below.
            Game.RunOneFrame();
            // Platform is a non-public field of Game; its SdlRunLoop moves queued SDL events into
            // MonoGame's input state.
            platform = typeof(Game).GetField("Platform", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Game);
            sdlRunLoop = platform.GetType().GetMethod("SdlRunLoop", BindingFlags.Instance | BindingFlags.NonPublic);
            // The handle of the SDL library MonoGame already loaded, so events and the virtual pad
            // reach the same SDL instance.
            IntPtr sdl = (IntPtr)typeof(Game).Assembly.GetType("Sdl").GetField("NativeLibrary").GetValue(null);
            pushEvent = (delegate* unmanaged<byte*, int>)NativeLibrary.GetExport(sdl, "SDL_PushEvent");
            setVirtualButton = (delegate* unmanaged<IntPtr, int, byte, int>)NativeLibrary.GetExport(sdl, "SDL_JoystickSetVirtualButton");
            var attachVirtual = (delegate* unmanaged<int, int, int, int, int>)NativeLibrary.GetExport(sdl, "SDL_JoystickAttachVirtual");
            var open = (delegate* unmanaged<int, IntPtr>)NativeLibrary.GetExport(sdl, "SDL_JoystickOpen");
            //a game controller with 6 axes and 15 buttons: player one
            pad = open(attachVirtual(1, 6, 15, 0));
            // A frame so MonoGame sees the new pad before the first button press.
            Frame();
        }

        public GameConsole Console { get { return Game.Console; } }

        public void Frame()
        {
            sdlRunLoop.Invoke(platform, null);
            // Only the console updates, with one 60th of a second elapsed; the game's own Update
            // and Draw do not run.
            Console.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(1 / 60.0)));
        }

        public void Frames(int count)
        {
            for (int i = 0; i < count; i++)
                Frame();
        }

        public void Key(int keycode, bool down)
        {
            // A 56-byte SDL_Event, cleared so that state, repeat and scancode read as zero; 0x300
            // is key down, 0x301 is key up, and the keycode sits at byte 20.
            byte* ev = stackalloc byte[56];
            new Span<byte>(ev, 56).Clear();
            *(uint*)ev = down ? 0x300u : 0x301u;
            *(int*)(ev + 20) = keycode;
            // The event waits in SDL's queue until the next Frame pumps it.
            pushEvent(ev);
        }

        //a pad button held for one frame, then let go
        public void PressButton(int button)
        {
            // Letting go and running a second frame gives the console a full press and release.
            setVirtualButton(pad, button, 1);
            Frame();
            setVirtualButton(pad, button, 0);
            Frame();
        }

        //keys held together for one frame, then let go
        public void Press(params int[] keycodes)
        {
            // Every key goes down before the frame, so shift counts as held with the key.
            foreach (int key in keycodes)
                Key(key, true);
            Frame();
            foreach (int key in keycodes)
                Key(key, false);
            Frame();
        }

        public void Type(string text)
        {
            foreach (char c in text)
            {
                // Shifted characters map to their US-layout key: '_' to '-', ':' to ';', '(' to
                // '9', ')' to '0'; an upper-case 'E' is pressed as 'e' with shift.
                int shifted = "_:()".IndexOf(c);
                int key = shifted >= 0 ? "-;90"[shifted] : char.ToLowerInvariant(c);
                if (shifted >= 0 || char.IsUpper(c))
                    Press(LeftShift, key);
                else
                    Press(key);
            }
        }

        public void Enter(string command)
        {
            Type(command);
            Press(Return);
        }

        //opens or closes the console with ` and lets it fade
        public void Show(bool visible)
        {
            // Tilde is pressed only when the state differs, but all ten frames run either way.
            if (Console.IsVisible != visible)
                Press(Tilde);
            Frames(10);
        }

        static object Private(string name)
        {
            return typeof(GameConsole).GetField(name, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        }

        //what the console printed, and its list of names
        public List<string> Lines { get { return (List<string>)Private("ConsoleWindowText"); } }
        /// <summary>
        /// Each entry is "name = value" text, as the assignment test reads it.
        /// </summary>
        public List<string> Names { get { return (List<string>)Private("VarNames"); } }

        //the game's scene with the console drawn over it
        public Color[] Picture()
        {
            GraphicsDevice device = Game.GraphicsDevice;
            using (RenderTarget2D target = new RenderTarget2D(device, Width, Height))
            {
                device.SetRenderTarget(target);
                device.Clear(Scene);
                // Only the console draws, with a zero GameTime, over the Scene fill.
                Console.Draw(new GameTime());
                // Returns drawing to the back buffer before the target is read and disposed.
                device.SetRenderTarget(null);
                Color[] pixels = new Color[Width * Height];
                target.GetData(pixels);
                return pixels;
            }
        }

        public static Color At(Color[] picture, float x, float y)
        {
            // The row comes first: x 0.41, y 0.5 gives row 300 and column 328, so index 300 × 800
            // + 328 = 240328.
            return picture[(int)(y * Height) * Width + (int)(x * Width)];
        }

        public void Dispose()
        {
            Game.Dispose();
        }
    }
}
