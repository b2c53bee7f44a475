/*
 * Keeps a 20 by 15 grid of 30-pixel tiles, each naming the MapObject that owns it and where to put
 * the player on leaving it, plus the list of objects to load and draw. Clear must run before
 * SetMapData, since it fills every tile with the map itself and puts the map first in the list.
 * Game1 then looks tiles up through the indexer to pick scenes and exit points.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace RPGTest
{
    class Map : MapObject
    {
        public struct MapData
        {
            public MapObject MapObject;
            public Vector2 OutPosition;
        }

        private MapData[,] mapData = new MapData[20, 15];
        private List<MapObject> mapObjectList = new List<MapObject>();
        public MapData this[int x, int y]
        {
            // Returns a copy, as MapData is a struct.
            get { return mapData[x, y]; }
            set { mapData[x, y] = value; }
        }

        public Map(string name, string asset, string sceneAsset)
        {
            this.name = name;
            this.asset = asset;
            this.scene = RPGTest.Scene.Map;
            this.sceneAsset = sceneAsset;
            this.origin = Vector2.Zero;
        }

        public void Clear()
        {
            for (int x = 0; x < 20; x++)
            {
                for (int y = 0; y < 15; y++)
                {
                    mapData[x, y].MapObject = this;
                    mapData[x, y].OutPosition = Vector2.Zero;
                }
            }
            mapObjectList.Clear();
            mapObjectList.Add(this);
        }
        public void SetMapData(MapObject mapObject, Rectangle position)
        {
            // The rectangle is in tiles and must lie inside the grid, or the array index throws.
            for (int x = position.X; x < position.X + position.Width; x++)
            {
                for (int y = position.Y; y < position.Y + position.Height; y++)
                {
                    mapData[x, y].MapObject = mapObject;
                    // For the castle at (2, 2, 4, 2) this gives (120, 120), tile (4, 4), just
                    // below the building's rows 2 and 3.
                    mapData[x, y].OutPosition = new Vector2(position.X * 30 + 60, position.Y * 30 + 60); //中心座標をキャラクタに変換（縦･横 +60）
                }
            }
            mapObject.Position = new Vector2(position.X * 30, position.Y * 30);
            mapObjectList.Add(mapObject);
        }

        public void LoadMap(ContentManager content)
        {
            foreach (MapObject mapObject in mapObjectList)
            {
                mapObject.Load(content);
                mapObject.LoadScene(content);
            }
        }
        public void DrawMap(SpriteBatch spriteBatch)
        {
            foreach (MapObject mapObject in mapObjectList)
            {
                mapObject.Draw(spriteBatch);
            }
        }
    }
}
