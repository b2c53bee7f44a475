/*
 * Checks the game rules on plain objects with no game running: Glasses builds a level 1 player at
 * a given position with 100 HP and MaxHP, STR and DEF 10, 100 money and the empty weapon and
 * armor, and each test drives Move, the map's tiles, Buy, Heal, Attack or Victory, then asserts
 * the returned message and the changed fields.
 */
using Microsoft.Xna.Framework;
using Xunit;

namespace RPGTest.Tests
{
    public class RuleTests
    {
        /// <summary>
        /// Zero-valued items stand in for bare hands and no armor; the buy test reads the armor
        /// name back to see that nothing was equipped.
        /// </summary>
        static Weapon NoWeapon()
        {
            Weapon weapon = new Weapon();
            weapon.SetData("no weapon", 0, 0);
            return weapon;
        }
        static Armor NoArmor()
        {
            Armor armor = new Armor();
            armor.SetData("no armor", 0, 0);
            return armor;
        }
        static Character Glasses(Vector2 position)
        {
            Character player = new Character();
            player.SetCharacterData("Glasses", "players16", 100, 100, 10, 10, 1, 0, "Good", 100, NoWeapon(), NoArmor(), position);
            return player;
        }

        [Fact]
        public void MoveStaysInsideTheField()
        {
            Character player = Glasses(new Vector2(30, 60));
            // At the top-left limit (30, 60), steps left and up leave the position unchanged, but
            // the last step still turns Dir to Up.
            player.Move(Direction.Left);
            player.Move(Direction.Up);
            Assert.Equal(new Vector2(30, 60), player.Position);
            Assert.Equal(Direction.Up, player.Dir);
            // (570, 420) is the opposite limit; one step left from it then moves exactly one
            // pixel.
            player.Position = new Vector2(570, 420);
            player.Move(Direction.Right);
            player.Move(Direction.Down);
            Assert.Equal(new Vector2(570, 420), player.Position);
            player.Move(Direction.Left);
            Assert.Equal(new Vector2(569, 420), player.Position);
        }

        [Fact]
        public void MapLeadsIntoEachBuildingAndOutBesideIt()
        {
            MapObject weaponShop = new MapObject("Weapon Shop", "weaponshop", Scene.Shop, "shop_scene");
            MapObject church = new MapObject("Church", "church", Scene.Church, "church");
            MapObject enemyCastle = new MapObject("Enemy Castle", "enemycastle", Scene.Battle, "enemycastle");
            Map map = new Map("Map", "map", "battle_scene");
            map.Clear();
            // Rectangles are in 30-pixel tiles: every tile of a building leads to its scene and
            // exits to the tile below its middle, so the shop at (14, 4, 4, 2) exits at ((14 + 2)
            // * 30, (4 + 2) * 30) = (480, 180) and is placed at (420, 120).
            map.SetMapData(enemyCastle, new Rectangle(2, 2, 4, 2));
            map.SetMapData(weaponShop, new Rectangle(14, 4, 4, 2));
            map.SetMapData(church, new Rectangle(16, 12, 4, 2));

            // (11, 8) and (13, 4), the tile just left of the shop, belong to no building and stay
            // on the map.
            Assert.Equal(Scene.Map, map[11, 8].MapObject.Scene);
            Assert.Equal(Scene.Map, map[13, 4].MapObject.Scene);
            Assert.Equal(Scene.Battle, map[5, 3].MapObject.Scene);
            Assert.Equal(new Vector2(120, 120), map[2, 2].OutPosition);
            Assert.Equal(Scene.Shop, map[17, 5].MapObject.Scene);
            Assert.Equal(new Vector2(480, 180), map[14, 4].OutPosition);
            Assert.Equal(Scene.Church, map[19, 13].MapObject.Scene);
            Assert.Equal(new Vector2(540, 420), map[16, 12].OutPosition);
            Assert.Equal(new Vector2(420, 120), weaponShop.Position);
        }

        [Fact]
        public void BuyEquipsWhatIsPaidFor()
        {
            Character player = Glasses(Vector2.Zero);
            Weapon chopsticks = new Weapon();
            chopsticks.SetData("Chopsticks", 50, 10);
            Armor yoroi = new Armor();
            yoroi.SetData("Yoroi", 500, 70);

            // Chopsticks cost 50 of the 100 money; the 500 Yoroi is refused and changes neither
            // armor nor money.
            Assert.Equal("You got Chopsticks!", player.Buy(chopsticks));
            Assert.Same(chopsticks, player.Weapon);
            Assert.Equal(50, player.Money);

            Assert.Equal("not enough money", player.Buy(yoroi));
            Assert.Equal("no armor", player.Armor.Name);
            Assert.Equal(50, player.Money);
        }

        [Fact]
        public void HealCostsItsFee()
        {
            Character player = Glasses(Vector2.Zero);
            player.HP = 1;
            player.Status = "Dead";
            // A heal restores full HP and Good status and spends the whole 100 fee, leaving
            // nothing for the second heal.
            Assert.Equal("You healed!", player.Heal(100));
            Assert.Equal(100, player.HP);
            Assert.Equal("Good", player.Status);
            Assert.Equal(0, player.Money);

            player.HP = 1;
            Assert.Equal("not enough money", player.Heal(100));
            Assert.Equal(1, player.HP);
        }

        [Fact]
        public void AttackKillsAndVictoryLevelsUp()
        {
            Character player = Glasses(Vector2.Zero);
            Character enemy = new Character();
            enemy.SetCharacterData("Weak Enemy", "enemy1", 50, 50, 5, 0, 1, 50, "Good", 50, NoWeapon(), NoArmor(), Vector2.Zero);

            // STR 10 against DEF 0 always hits for 5 to 9.
            string message = player.Attack(enemy);
            Assert.InRange(enemy.HP, 41, 45);
            Assert.Equal("Glasses attacked Weak Enemy! [" + (50 - enemy.HP) + "points]", message);
            Assert.Equal("Good", enemy.Status);
            // At 5 HP even the smallest hit of 5 kills.
            enemy.HP = 5;
            player.Attack(enemy);
            Assert.Equal("Dead", enemy.Status);

            // 50 EXP is not past level 1's 100; 100 more is.
            Assert.DoesNotContain("Level UP", player.Victory(enemy));
            Assert.Equal(1, player.Level);
            // Victory adds the enemy's EXP and money: 50 + 100 = 150 EXP and 100 + 50 + 50 = 200
            // money.
            enemy.EXP = 100;
            Assert.Contains("Level UP!!", player.Victory(enemy));
            Assert.Equal(2, player.Level);
            Assert.Equal(150, player.EXP);
            Assert.Equal(200, player.Money);
            // Only that no stat fell is checked, not how much each one grew.
            Assert.True(player.MaxHP >= 100 && player.STR >= 10 && player.DEF >= 10);
        }
    }
}
