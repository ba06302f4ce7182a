/*
 * Holds one player's position, facing, movement flag, health and a step counter kept within -2 to
 * 2. move changes the coordinates and the facing. getposition(int) reads the coordinates back as
 * integers.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


namespace shootemup
{
    class player
    {

        Vector2 playerposition;
        /// <summary>
        /// Starts at 3. Nothing in this class changes it.
        /// </summary>
        int health = 3;
        int position = 0;
        string direction = "down";
        bool ismoving = false;

        public int gethealth()
        {
            return health;
        }

        public int getposition()
        {
            return position;
        }

        /// <summary>
        /// An argument of 1 raises the counter and any other value lowers it. The counter is
        /// clamped at 2 and -2, so at position 2, setposition(1) leaves it at 2.
        /// </summary>
        public void setposition(int newposition)
        {
            if (newposition == 1)
            {
                if (position < 2)
                    position++;
            }
            else
            {
                if (position > -2)
                    position--;
            }
        }


        /// <summary>
        /// Each recognised direction moves the player 5 units. An unrecognised string keeps the
        /// last facing but clears ismoving.
        /// </summary>
        public void move(string mydirection)
        {
            if (mydirection == "left")
            {
                direction = "left";
                ismoving = true;
                playerposition.X -= 5;
            }
            else if (mydirection == "up")
            {
                direction = "up";
                ismoving = true;
                playerposition.Y -= 5;
            }
            else if (mydirection == "down")
            {
                direction = "down";
                ismoving = true;
                playerposition.Y += 5;
            }
            else if (mydirection == "right")
            {
                direction = "right";
                ismoving = true;
                playerposition.X += 5;
            }
            else
            {
                ismoving = false;
            }
        }

        public Boolean getmoving()
        {
            return ismoving;
        }

        /// <summary>
        /// An argument of 1 returns X and any other value returns Y. Convert.ToInt32 rounds to the
        /// nearest integer, and halves go to the even neighbour.
        /// </summary>
        public int getposition(int xory)
        {
            if (xory == 1)
                return Convert.ToInt32(playerposition.X);
            else
                return Convert.ToInt32(playerposition.Y);

        }

    }
}
