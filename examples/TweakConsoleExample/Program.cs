using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using TweakConsole;

namespace TweakConsoleExample
{
    //a small game that uses the console: press ` to open it, then set its variables or call Quit()
    public class ExampleGame : Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        Texture2D texWhite;

        //the variables the console can set
        static TweakInt32 BoxX = new TweakInt32("Box_X", 100);
        static TweakInt32 BoxY = new TweakInt32("Box_Y", 100);
        static TweakUInt16 BoxSize = new TweakUInt16("Box_Size", 120);
        static TweakBoolean ShowBox = new TweakBoolean("Show_Box", true);
        static TweakFloat Blue = new TweakFloat("Background_Blue", 0.9f);

        public ExampleGame()
        {
            //the Xbox 360's resolution, which the console's sizes are made for
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
            Content.RootDirectory = "Content";
        }

        protected override void Initialize()
        {
            //the console needs the GraphicsDevice, so it is added here
            Components.Add(new GameConsole(this));
            // The text in the brackets reaches the function as parameters; Quit ignores it.
            GameConsole.AddFunction("Quit", parameters => Exit());
            base.Initialize();
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            texWhite = new Texture2D(GraphicsDevice, 1, 1);
            // A 1x1 white pixel, stretched over the box's rectangle and tinted in Draw, gives a
            // solid box.
            texWhite.SetData(new[] { Color.White });
            GameConsole.Font = Content.Load<SpriteFont>("Font");
        }

        protected override void Draw(GameTime gameTime)
        {
            // Blue is read every frame, so a value set in the console shows at once; Color clamps
            // it to 0..1.
            GraphicsDevice.Clear(new Color(0.4f, 0.6f, Blue));
            spriteBatch.Begin();
            // BoxSize is a UInt16, so the box's side is never negative and at most 65535.
            if (ShowBox)
                spriteBatch.Draw(texWhite, new Rectangle(BoxX, BoxY, BoxSize, BoxSize), Color.OrangeRed);
            spriteBatch.End();
            //the console draws over the scene
            base.Draw(gameTime);
        }

        static void Main()
        {
            using (ExampleGame game = new ExampleGame())
                game.Run();
        }
    }
}
