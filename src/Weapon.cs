/*
 * Item carries a name, a price and a Value. Weapon and Armor only set Type, which Character.Buy
 * uses to choose the slot, while Value is added to STR or DEF in Attack.
 */
using System;

namespace RPGTest
{
    public class Item
    {
        public String Name;
        public int Price;
        public int Value;
        public String Type;

        public Item() { }
        public void SetData(String name, int price, int value)
        {
            this.Name = name;
            this.Price = price;
            this.Value = value;
        }
    }

    public class Weapon : Item
    {
        public Weapon()
        {
            this.Type = "Weapon";
        }
    }
    public class Armor : Item
    {
        public Armor()
        {
            this.Type = "Armor";
        }
    }
}
