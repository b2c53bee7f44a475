/*
 * Holds a combatant's stats and equipment and adds movement, shopping, healing, combat and
 * level-up on top of MapObject's sprite data. Game1 builds the player and the enemies through
 * SetCharacterData, calls Move on arrow keys, Buy and Heal from the shop and church menus, and
 * Attack then Victory in battle. Each of Buy, Heal, Attack and Victory returns a message string
 * that the game shows. Status is a plain string, and the "Dead" value set in Attack is what the
 * game checks to end a fight.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace RPGTest
{
    class Character : MapObject
    {
        public int HP;
        public int MaxHP;
        public int STR;
        public int DEF;
        public int Level;
        public int EXP;
        public string Status;
        public int Money;
        public Weapon Weapon;
        public Armor Armor;
        private float frame = 0;
        public Direction Dir = Direction.Down;

        public Character()
        {
            // Origin (30, 60) anchors the 60 by 90 frame at a point inside it, so Position refers
            // to that point rather than the frame's corner.
            origin = new Vector2(30, 60);
        }

        public void SetCharacterData(string name, string asset, int hp, int maxhp, int str, int def, int level, int exp, string status, int money, Weapon weapon, Armor armor, Vector2 position)
        {
            this.name = name;
            this.asset = asset;
            this.HP = hp;
            this.MaxHP = maxhp;
            this.STR = str;
            this.DEF = def;
            this.Level = level;
            this.EXP = exp;
            this.Status = status;
            this.Money = money;
            this.Weapon = weapon;
            this.Armor = armor;
            this.position = position;
        }

        public void setCenter()
        {
            // Used for the battle portrait: it centres the whole image on (300, 225), the middle
            // of the 600 by 450 map area.
            origin = new Vector2(image.Width / 2, image.Height / 2);
            position = new Vector2(300, 225);
        }
        public void Move(Direction dir)
        {
            Vector2 pos = position;
            switch (dir)
            {
                case Direction.Up:
                    pos.Y -= 1;
                    break;
                case Direction.Down:
                    pos.Y += 1;
                    break;
                case Direction.Left:
                    pos.X -= 1;
                    break;
                case Direction.Right:
                    pos.X += 1;
                    break;
            }
            // Clamping keeps the tile lookup in range: X 570 gives tile 570 / 30 = 19 and Y 420
            // gives 14, the last indexes of the 20 by 15 grid, while X 600 would give 20 and
            // throw.
            if (pos.X < 30) pos.X = 30;
            if (pos.X > 570) pos.X = 570;
            if (pos.Y < 60) pos.Y = 60;
            if (pos.Y > 420) pos.Y = 420;
            position = pos;
            Dir = dir;
        }

        public string Buy(Item item)
        {
            string message = "not enough money";
            // The price is taken for any item, and item.Type picks which slot the item replaces;
            // the old item is dropped.
            if (Money >= item.Price)
            {
                Money -= item.Price;
                switch (item.Type)
                {
                    case "Weapon":
                        this.Weapon = (Weapon)item;
                        break;
                    case "Armor":
                        this.Armor = (Armor)item;
                        break;
                }
                message = "You got " + item.Name + "!";
            }
            return message;
        }
        public string Heal(int fee)
        {
            string message = "not enough money";
            if (Money >= fee)
            {
                Money -= fee;
                HP = MaxHP;
                Status = "Good";
                message = "You healed!";
            }
            return message;
        }

        public string Attack(Character enemy)
        {
            string message = "miss";
            // Damage is 50 to 99 percent of attack power minus 0 to 99 percent of defence, with
            // integer division: STR 10, weapon 0 and a roll of 75 give 7, and enemy DEF 5, armor 0
            // and a roll of 40 give 2, so 5 points. A result of zero or less is a miss.
            int point = (STR + Weapon.Value) * Game1.random.Next(50, 100) / 100 - (enemy.DEF + enemy.Armor.Value) * Game1.random.Next(0, 100) / 100;
            if (point > 0)
            {
                enemy.HP -= point;
                message = Name + " attacked " + enemy.Name + "! [" + point + "points]";
                if (enemy.HP <= 0) enemy.Status = "Dead";
            }
            return message;
        }
        public string Victory(Character enemy)
        {
            EXP += enemy.EXP;
            Money += enemy.Money;
            string message = name + " won!  EXP: +" + enemy.EXP + ", Money: +" + enemy.Money;
            // The threshold is Level squared times 100: at level 1, EXP 150 passes 100 and raises
            // the level to 2, whose next threshold is 400. At most one level is gained per call.
            if (EXP > Level * Level * 100)
            {
                // Gains are 0 to 49 MaxHP and 0 to 9 each for STR and DEF; current HP is not
                // raised.
                int hp = Game1.random.Next(50);
                int str = Game1.random.Next(10);
                int def = Game1.random.Next(10);
                Level++;
                MaxHP += hp;
                STR += str;
                DEF += def;
                message += "\r\nLevel UP!!  HP: +" + hp + ", STR: +" + str + ", DEF: +" + def;
            }
            return message;
        }

        public void DrawData(SpriteBatch spriteBatch, SpriteFont font)
        {
            Color color = new Color(77, 72, 61);
            spriteBatch.DrawString(font, Name, new Vector2(630, 40), color);
            spriteBatch.DrawString(font, "Status: " + Status, new Vector2(630, 80), color);
            spriteBatch.DrawString(font, "HP: " + HP + "/" + MaxHP, new Vector2(630, 105), color);
            spriteBatch.DrawString(font, "Level: " + Level, new Vector2(630, 130), color);
            spriteBatch.DrawString(font, "EXP: " + EXP, new Vector2(630, 155), color);
            spriteBatch.DrawString(font, "STR: " + STR + " (+" + Weapon.Value + ")", new Vector2(630, 180), color);
            spriteBatch.DrawString(font, "DEF: " + DEF + " (+" + Armor.Value + ")", new Vector2(630, 205), color);
            spriteBatch.DrawString(font, "Money: " + Money, new Vector2(630, 245), color);
            spriteBatch.DrawString(font, "Weapon:", new Vector2(630, 285), color);
            spriteBatch.DrawString(font, "[" + Weapon.Name + "]", new Vector2(630, 310), color);
            spriteBatch.DrawString(font, "Armor:", new Vector2(630, 350), color);
            spriteBatch.DrawString(font, "[" + Armor.Name + "]", new Vector2(630, 375), color);
        }
        public void DrawCharacter(SpriteBatch spriteBatch, GameTime gameTime)
        {
            // Advances 4 frames per second; the integer part of frame picks a 60-pixel column, and
            // Dir (Down 0, Left 1, Right 2, Up 3) picks a 90-pixel row.
            frame += ((float)gameTime.ElapsedGameTime.TotalSeconds) * 4;
            if (frame > 4) frame = 0;
            // Layer depth Y / 450 matches MapObject.Draw, so the player sorts with the buildings
            // under FrontToBack.
            spriteBatch.Draw(image, position, new Rectangle(60 * (int)frame, 90 * (int)Dir, 60, 90), Color.White, 0f, origin, 1f, SpriteEffects.None, position.Y / 450f);
        }
    }
}
