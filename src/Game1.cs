/*
 * Runs the game as a four-scene state machine (map, shop, church, battle) driven by key presses
 * detected on the frame they go down. Initialize builds the item tables, stamps buildings onto the
 * tile map and creates the player and the enemy templates. LoadContent then loads their textures,
 * so those arrays must be filled first. Each Update keeps the previous keyboard state, fills the
 * shared command array for the current scene and acts on SelectCommand's result. SetScene and
 * CommandExit move between scenes by looking up the tile under the player, and Draw renders the
 * scene, then the window frame, menu, player stats and message.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace RPGTest
{
    public enum Scene { Map, Shop, Church, Battle }
    /// <summary>
    /// Values are used as sprite sheet row indexes in Character.DrawCharacter, so their order must
    /// match the rows.
    /// </summary>
    public enum Direction { Down, Left, Right, Up }
    /// <summary>
    /// Command names are drawn as menu text through ToString, and Weapon and Armor also become
    /// shopItem strings.
    /// </summary>
    public enum Command { Move, Restart, Quit, Weapon, Armor, Exit, Heal, Attack, Run }

    public class Game1 : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        KeyboardState keyboardState;
        KeyboardState prevKeyboardState;

        private SpriteFont font;
        private Texture2D baseWin;

        private MapObject weaponShop = new MapObject("Weapon Shop", "weaponshop", Scene.Shop, "shop_scene");
        private MapObject church = new MapObject("Church", "church", Scene.Church, "church");
        private MapObject enemyCastle = new MapObject("Enemy Castle", "enemycastle", Scene.Battle, "enemycastle");
        private Map map = new Map("Map", "map", "battle_scene");
        private Character player = new Character();
        /// <summary>
        /// Enemy templates; enemy points at one of them, so damage dealt lands on the shared
        /// instance until Heal(0) restores it at the next encounter.
        /// </summary>
        private Character[] baseEnemy = new Character[4];
        private Character enemy = new Character();
        /// <summary>
        /// Index 0 is the empty item given at start; the shop lists only indexes 1 and up.
        /// </summary>
        private Weapon[] weapon = new Weapon[8];
        private Armor[] armor = new Armor[8];

        private Scene scene = Scene.Map;
        /// <summary>
        /// commandNum is how many leading entries of command are live for the current scene; Update
        /// sets it again every frame.
        /// </summary>
        private int commandNum = 4;
        private int commandPos = 0;
        private Command[] command = new Command[4];
        /// <summary>
        /// Shop sub-state: "Back" shows the Weapon/Armor/Exit menu, while "Weapon" or "Armor" shows
        /// that item list.
        /// </summary>
        private string shopItem = "Back";
        /// <summary>
        /// Runs from 1 to the list length, where the length itself means Back.
        /// </summary>
        private int shopItemPos = 0;
        /// <summary>
        /// Static so that Character.Attack and Victory draw from the same generator.
        /// </summary>
        public static Random random = new Random();
        private string message = "";

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferHeight = 600;
            Content.RootDirectory = "Content";
        }

        protected override void Initialize()
        {
            // Order matters: SetItems must run before the player and enemies are set up, since
            // they are handed weapon[0] and armor[0], and SetEnemies must run before LoadContent
            // loads each template.
            SetItems();

            // Clear resets every tile to open map before the buildings are stamped over it.
            map.Clear();
            map.SetMapData(enemyCastle, new Rectangle(2, 2, 4, 2));
            map.SetMapData(weaponShop, new Rectangle(14, 4, 4, 2));
            map.SetMapData(church, new Rectangle(16, 12, 4, 2));
            player.SetCharacterData("Glasses", "players16", 100, 100, 10, 10, 1, 0, "Good", 100, weapon[0], armor[0], GetPosition(new Point(11, 8)));
            SetEnemies();

            base.Initialize();
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            font = Content.Load<SpriteFont>("font");
            baseWin = Content.Load<Texture2D>("baseWin");
            map.LoadMap(Content);
            player.Load(Content);
            for (int i = 0; i < baseEnemy.Length; i++) baseEnemy[i].Load(Content);
        }
        protected override void UnloadContent()
        {
        }

        protected override void Update(GameTime gameTime)
        {
            GamePadState gamePadState = GamePad.GetState(PlayerIndex.One);
            if (gamePadState.Buttons.Back == ButtonState.Pressed) Exit();
            // Keeping the previous state lets SelectCommand and SelectItem act only on the frame a
            // key goes down.
            prevKeyboardState = keyboardState;
            keyboardState = Keyboard.GetState();
            if (keyboardState.IsKeyDown(Keys.Escape)) Exit();

            switch (scene)
            {
                case Scene.Map:
                    commandNum = 3;
                    command[0] = Command.Move;
                    command[1] = Command.Restart;
                    command[2] = Command.Quit;
                    // SelectCommand returns Move when nothing is chosen, so arrow keys are read
                    // every frame here, moving one pixel per frame.
                    switch (SelectCommand())
                    {
                        case Command.Move:
                            if (keyboardState.IsKeyDown(Keys.Up))
                            {
                                player.Move(Direction.Up);
                                // SetScene runs after every step, so stepping onto a building tile
                                // or a random encounter switches scene at once.
                                SetScene();
                            }
                            else if (keyboardState.IsKeyDown(Keys.Down))
                            {
                                player.Move(Direction.Down);
                                SetScene();
                            }
                            else if (keyboardState.IsKeyDown(Keys.Left))
                            {
                                player.Move(Direction.Left);
                                SetScene();
                            }
                            else if (keyboardState.IsKeyDown(Keys.Right))
                            {
                                player.Move(Direction.Right);
                                SetScene();
                            }
                            break;
                        case Command.Restart:
                            CommandRestart();
                            break;
                        case Command.Quit:
                            Exit();
                            break;
                    }
                    break;
                case Scene.Shop:
                    commandNum = 3;
                    command[0] = Command.Weapon;
                    command[1] = Command.Armor;
                    command[2] = Command.Exit;
                    // While a list is open, SelectItem takes the keys and SelectCommand is not
                    // called.
                    switch (shopItem)
                    {
                        case "Weapon":
                            SelectItem(weapon);
                            break;
                        case "Armor":
                            SelectItem(armor);
                            break;
                        case "Back":
                            switch (SelectCommand())
                            {
                                case Command.Weapon:
                                    // ToString yields "Weapon" or "Armor", matching the cases
                                    // above.
                                    shopItem = Command.Weapon.ToString();
                                    break;
                                case Command.Armor:
                                    shopItem = Command.Armor.ToString();
                                    break;
                                case Command.Exit:
                                    message = "Thanks.";
                                    CommandExit();
                                    break;
                            }
                            break;
                    }
                    break;
                case Scene.Church:
                    commandNum = 2;
                    command[0] = Command.Heal;
                    command[1] = Command.Exit;
                    // Here and in the battle menu the default Move result matches no case, so
                    // frames without a choice do nothing.
                    switch (SelectCommand())
                    {
                        case Command.Heal:
                            // A fee of 100 restores full HP and sets Status to "Good"; with less
                            // money only the message changes.
                            message = player.Heal(100);
                            break;
                        case Command.Exit:
                            CommandExit();
                            break;
                    }
                    break;
                case Scene.Battle:
                    commandNum = 2;
                    command[0] = Command.Attack;
                    command[1] = Command.Run;
                    switch (SelectCommand())
                    {
                        case Command.Attack:
                            message = player.Attack(enemy);
                            // The enemy strikes back only if it survived; a win adds rewards
                            // through Victory and returns to the map.
                            if (enemy.Status == "Dead")
                            {
                                message += "\n" + player.Victory(enemy);
                                CommandExit();
                            }
                            else
                            {
                                message += "\n" + enemy.Attack(player);
                            }
                            // Player death is checked after the counterattack; Status stays "Dead"
                            // until a church heal or Restart.
                            if (player.Status == "Dead")
                            {
                                message += "\nGame Over";
                                CommandExit();
                            }
                            break;
                        case Command.Run:
                            CommandExit();
                            break;
                    }
                    break;
            }

            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            graphics.GraphicsDevice.Clear(Color.DimGray);

            Color color = new Color(77, 72, 61);
            Color selectColor = Color.ForestGreen;
            // The tile under the player chooses which scene image the non-map scenes draw; random
            // battles on open ground use the Map's own scene image.
            Point mapPosition = GetMapPosition(player.Position);

            switch (scene)
            {
                case Scene.Map:
                    // FrontToBack is needed so the depth set in Draw from Y decides overlap
                    // between player and buildings, with the map (depth 0) drawn first.
                    spriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.AlphaBlend);
                    map.DrawMap(spriteBatch);
                    player.DrawCharacter(spriteBatch, gameTime);
                    spriteBatch.End();
                    break;
                case Scene.Shop:
                    spriteBatch.Begin();
                    map[mapPosition.X, mapPosition.Y].MapObject.DrawScene(spriteBatch);
                    if (shopItem == "Weapon")
                    {
                        // Starts at 1 so the empty item is never listed; rows are 25 pixels apart,
                        // and Back sits at row weapon.Length, matching the shopItemPos values.
                        for (int i = 1; i < weapon.Length; i++)
                        {
                            Color shopColor = color;
                            if (shopItemPos == i) shopColor = selectColor;
                            spriteBatch.DrawString(font, weapon[i].Name + " (" + weapon[i].Price + ")", new Vector2(30, 30 + i * 25), shopColor);
                        }
                        Color backColor = color;
                        if (shopItemPos == weapon.Length) backColor = selectColor;
                        spriteBatch.DrawString(font, "Back", new Vector2(30, 30 + weapon.Length * 25), backColor);
                    }
                    if (shopItem == "Armor")
                    {
                        for (int i = 1; i < armor.Length; i++)
                        {
                            Color shopColor = color;
                            if (shopItemPos == i) shopColor = selectColor;
                            spriteBatch.DrawString(font, armor[i].Name + " (" + armor[i].Price + ")", new Vector2(30, 30 + i * 25), shopColor);
                        }
                        Color backColor = color;
                        if (shopItemPos == armor.Length) backColor = selectColor;
                        spriteBatch.DrawString(font, "Back", new Vector2(30, 30 + armor.Length * 25), backColor);
                    }
                    spriteBatch.End();
                    break;
                case Scene.Church:
                    spriteBatch.Begin();
                    map[mapPosition.X, mapPosition.Y].MapObject.DrawScene(spriteBatch);
                    spriteBatch.End();
                    break;
                case Scene.Battle:
                    spriteBatch.Begin();
                    map[mapPosition.X, mapPosition.Y].MapObject.DrawScene(spriteBatch);
                    // setCenter must run before Draw because the templates are created at
                    // Vector2.Zero.
                    enemy.setCenter();
                    enemy.Draw(spriteBatch);
                    spriteBatch.End();
                    break;
            }

            // A second pass with default sorting draws the interface over whatever the scene drew.
            spriteBatch.Begin();
            spriteBatch.Draw(baseWin, Vector2.Zero, Color.White);
            // Only the first commandNum entries are shown, and the one at commandPos is
            // highlighted.
            for (int i = 0; i < commandNum; i++)
            {
                Color commandColor = color;
                if (commandPos == i) commandColor = selectColor;
                spriteBatch.DrawString(font, command[i].ToString(), new Vector2(30, 480 + i * 25), commandColor);
            }
            player.DrawData(spriteBatch, font);
            spriteBatch.DrawString(font, message, new Vector2(250, 480), color);
            spriteBatch.End();

            base.Draw(gameTime);
        }

        public void SetItems()
        {
            for (int i = 0; i < weapon.Length; i++) weapon[i] = new Weapon(); //使用する時に初期化しておく
            // Each entry is name, price and value; a weapon's Value adds to STR in Attack.
            weapon[0].SetData("no weapon", 0, 0);
            weapon[1].SetData("Chopsticks", 50, 10);
            weapon[2].SetData("Magazine", 100, 20);
            weapon[3].SetData("Slippers", 150, 30);
            weapon[4].SetData("Washbowl", 200, 40);
            weapon[5].SetData("Toy sword", 300, 50);
            weapon[6].SetData("Excalibur", 400, 60);
            weapon[7].SetData("Katana", 500, 70);
            for (int i = 0; i < armor.Length; i++) armor[i] = new Armor(); //使用する時に初期化しておく
            armor[0].SetData("no armor", 0, 0);
            armor[1].SetData("Clothes", 50, 10);
            armor[2].SetData("T-shirt", 100, 20);
            armor[3].SetData("Jacket", 150, 30);
            armor[4].SetData("Sweater", 200, 40);
            armor[5].SetData("Suit", 300, 50);
            armor[6].SetData("Tuxedo", 400, 60);
            armor[7].SetData("Yoroi", 500, 70);
        }
        public void SetEnemies()
        {
            for (int i = 0; i < baseEnemy.Length; i++) baseEnemy[i] = new Character();
            // Position is left at zero because battle drawing recentres the enemy; every template
            // starts with the empty weapon and armor.
            baseEnemy[0].SetCharacterData("Weak Enemy", "enemy1", 50, 50, 5, 5, 1, 50, "Good", 50, weapon[0], armor[0], Vector2.Zero);
            baseEnemy[1].SetCharacterData("Middle Enemy", "enemy1", 100, 100, 10, 10, 2, 100, "Good", 100, weapon[0], armor[0], Vector2.Zero);
            baseEnemy[2].SetCharacterData("Strong Enemy", "enemy1", 150, 150, 20, 20, 3, 150, "Good", 200, weapon[0], armor[0], Vector2.Zero);
            baseEnemy[3].SetCharacterData("Last Enemy", "enemy1", 300, 300, 50, 50, 6, 300, "Good", 300, weapon[0], armor[0], Vector2.Zero);
        }

        /// <summary>
        /// Truncates pixels to 30-pixel tiles: (345, 250) gives (11, 8).
        /// </summary>
        public Point GetMapPosition(Vector2 position)
        {
            Point mapPosition = Point.Zero;
            mapPosition.X = (int)position.X / 30;
            mapPosition.Y = (int)position.Y / 30;
            return mapPosition;
        }
        /// <summary>
        /// The inverse of GetMapPosition returns the tile's top-left pixel: (11, 8) gives (330,
        /// 240).
        /// </summary>
        public Vector2 GetPosition(Point mapPosition)
        {
            Vector2 position = Vector2.Zero;
            position.X = mapPosition.X * 30;
            position.Y = mapPosition.Y * 30;
            return position;
        }

        public void SetScene()
        {
            Point mapPosition = GetMapPosition(player.Position);
            // The scene comes from the MapObject stamped on the tile; open tiles give Scene.Map
            // from the Map itself.
            scene = map[mapPosition.X, mapPosition.Y].MapObject.Scene;
            if (scene == Scene.Battle)
            {
                // The castle always sends the last template.
                enemy = baseEnemy[3];
                enemy.Heal(0);
                message = enemy.Name + " showed up!";
            }
            // random.Next(100) == 1 is a 1 in 100 chance on each open-ground step. Below level 3
            // the pick is random.Next(Level), so level 1 always meets template 0 and level 2 meets
            // 0 or 1; from level 3 on it is always template 2.
            if (scene == Scene.Map && random.Next(100) == 1)
            {
                if (player.Level < 3)
                {
                    enemy = baseEnemy[random.Next(player.Level)];
                }
                else
                {
                    enemy = baseEnemy[2];
                }
                scene = Scene.Battle;
                enemy.Heal(0); //HP,MaxHPが引き継がれるので回復しておく
                message = enemy.Name + " showed up!";
            }
            if (scene == Scene.Shop) message = "May I help you?";
        }

        public Command SelectCommand()
        {
            if (keyboardState.IsKeyDown(Keys.X) && prevKeyboardState.IsKeyUp(Keys.X)) commandPos++;
            if (keyboardState.IsKeyDown(Keys.Z) && prevKeyboardState.IsKeyUp(Keys.Z)) commandPos--;
            // Wraps both ways: with commandNum 3, moving past 2 returns to 0, and moving below 0
            // goes to 2.
            if (commandPos >= commandNum) commandPos = 0;
            if (commandPos < 0) commandPos = commandNum - 1;
            if (keyboardState.IsKeyDown(Keys.Space) && prevKeyboardState.IsKeyUp(Keys.Space))
            {
                // Only a fresh Space press returns the highlighted command; otherwise Move stands
                // for nothing chosen.
                return command[commandPos];
            }
            return Command.Move;
        }
        public void SelectItem(Item[] item)
        {
            if (keyboardState.IsKeyDown(Keys.X) && prevKeyboardState.IsKeyUp(Keys.X)) shopItemPos++;
            if (keyboardState.IsKeyDown(Keys.Z) && prevKeyboardState.IsKeyUp(Keys.Z)) shopItemPos--;
            // Positions wrap within 1 to item.Length; entering with position 0 snaps to
            // item.Length, so Back is highlighted first.
            if (shopItemPos > item.Length) shopItemPos = 1;
            if (shopItemPos < 1) shopItemPos = item.Length;
            if (keyboardState.IsKeyDown(Keys.Space) && prevKeyboardState.IsKeyUp(Keys.Space))
            {
                // With 8 items, positions 1 to 7 buy that item and 8 returns to the shop menu.
                if (shopItemPos < item.Length)
                {
                    message = player.Buy(item[shopItemPos]);
                }
                else
                {
                    shopItem = "Back";
                    shopItemPos = 0;
                }
            }
        }

        public void CommandExit()
        {
            Point mapPosition = GetMapPosition(player.Position);
            // Building tiles send the player to their OutPosition, which lies below the building
            // on open ground; random battles on open ground leave the player where they were.
            if (map[mapPosition.X, mapPosition.Y].MapObject.Scene != Scene.Map) player.Position = map[mapPosition.X, mapPosition.Y].OutPosition; //フィールド画面以外なら戻す
            scene = Scene.Map;
            // commandPos is reset because the menus differ in length.
            commandPos = 0;
            player.Dir = Direction.Down;
        }
        public void CommandRestart()
        {
            // Restores only the player's starting data; the enemy templates and the map are left
            // as they are.
            player.SetCharacterData("Glasses", "players16", 100, 100, 10, 10, 1, 0, "Good", 100, weapon[0], armor[0], GetPosition(new Point(11, 8)));
            scene = Scene.Map;
            commandPos = 0;
            player.Dir = Direction.Down;
        }
    }
}
