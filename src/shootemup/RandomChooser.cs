/*
 * Picks one of several values at random, each weighted by a positive integer; Add keeps a running
 * total of the weights, and RandomChoose draws within that total.
 */
using System;
using System.Collections.Generic;

namespace ShootEmUp
{
    public sealed class RandomChooser<T>
    {
        readonly List<KeyValuePair<int, T>> _list = new List<KeyValuePair<int, T>>();
        int _total;
        
        public void Add(int probability, T value)
        {
            // Weights below 1 are rejected, so every value has a nonzero chance of being picked.
            if (probability < 1)
                throw new ArgumentOutOfRangeException("probability");

            _list.Add(new KeyValuePair<int, T>(probability, value));
            _total += probability;
        }

        public T RandomChoose()
        {
            // Draws from 0 to _total-1 and walks the list, subtracting each weight until the draw
            // falls below one: with weights 3 and 1, draws 0–2 pick the first value and 3 picks
            // the second. With nothing added, _list[0] throws.
            var index = MainPage._random.Next(_total);
            
            var listIndex = 0;
            while (true)
            {
                var pair = _list[listIndex];
                if (index < pair.Key)
                    return pair.Value;

                listIndex++;
                index -= pair.Key;
            }
        }
    }
}
