/*
 * Holds one background colour as a packed int, with a getter and a setter. A hash mixes the type
 * name with the value, and a lowercase equals compares the same two things.
 */
using System;

namespace ValdeFen
{
    public class DrawBackgroundColor
    {
        private int backgroundColor;

        public DrawBackgroundColor(int color)
        {
            this.backgroundColor = color;
        }

        public int getBackgroundColor()
        {
            return this.backgroundColor;
        }

        public void setBackgroundColor(int backgroundColor)
        {
            this.backgroundColor = backgroundColor;
        }

        public override int GetHashCode()
        {
            int prime = 1;
            // Starting from 1, the result is 31*(31 + typeNameHash) + colour. Int arithmetic wraps
            // on overflow in the default unchecked context.
            prime = 31 * prime + this.GetType().ToString().GetHashCode();
            prime = 31 * prime + this.backgroundColor;
            return prime;
        }

        public bool equals(Object obj)
        {
            if (this == obj)
                return true;
            if (obj == null)
                return false;
            // Types are compared by their full name string, so an instance of a subclass never
            // equals a base instance.
            if (this.GetType().ToString() != obj.GetType().ToString())
                return false;
            DrawBackgroundColor other = (DrawBackgroundColor)obj;
            if (this.backgroundColor != other.backgroundColor)
                return false;
            return true;
        }
    }
}
