/*
 * Base for anything placed on the map: it holds a sprite drawn on the map and a full-screen scene
 * image shown when the player enters its tiles. Its Scene value decides which screen that is. Load
 * and LoadScene must run before Draw and DrawScene, since the textures stay null until then.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace RPGTest
{
    class MapObject
    {
        protected string name;
        protected Texture2D image;
        protected string asset;
        protected Vector2 position;
        protected Vector2 origin;
        protected Scene scene;
        protected Texture2D sceneImage;
        protected string sceneAsset;

        public string Name
        {
            set { name = value; }
            get { return name; }
        }
        public Vector2 Position
        {
            set { position = value; }
            get { return position; }
        }
        public Scene Scene
        {
            set { scene = value; }
            get { return scene; }
        }

        /// <summary>
        /// Used by Character and Map, which set their own fields; origin stays zero unless they set
        /// it.
        /// </summary>
        public MapObject() { }
        public MapObject(string name, string asset, Scene scene, string sceneAsset)
        {
            this.name = name;
            this.asset = asset;
            this.scene = scene;
            this.sceneAsset = sceneAsset;
            // Sprite is drawn 30 pixels higher than Position, since origin (0, 30) shifts the image
            // up.
            this.origin = new Vector2(0, 30);
        }

        public void Load(ContentManager content)
        {
            this.image = content.Load<Texture2D>(asset);
        }
        public void Draw(SpriteBatch spriteBatch)
        {
            // Layer depth Y / 450 sorts by height on screen: with FrontToBack, objects lower down
            // are drawn over those above.
            spriteBatch.Draw(image, position, null, Color.White, 0f, origin, 1f, SpriteEffects.None, position.Y / 450f);
        }

        public void LoadScene(ContentManager content)
        {
            this.sceneImage = content.Load<Texture2D>(sceneAsset);
        }
        public void DrawScene(SpriteBatch spriteBatch)
        {
            // Drawn at the top-left corner with no scaling; the rest of the scene is drawn over
            // it.
            spriteBatch.Draw(sceneImage, Vector2.Zero, Color.White);
        }
    }
}
