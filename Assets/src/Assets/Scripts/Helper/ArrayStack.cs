/*
 * Growable LIFO stack backed by an array, used by the object pools: Push doubles the array when it
 * is full and Pop throws InvalidOperationException on an empty stack.
 */
using System;

namespace Assets.Scripts.Helper
{
    public class ArrayStack<T>
    {
        private T[] array;
        private int index;

        public ArrayStack() : this(16) { }

        public ArrayStack(int size)
        {
            array = new T[size];
        }

        public int Count
        {
            get { return index; }
        }

        public bool IsEmpty
        {
            get { return index <= 0; }
        }

        public T Push(T value)
        {
            // Doubling example: a stack made with size 4 grows to 8 on the fifth push and copies
            // the four existing items.
            while(index >= array.Length)
            {
                var last = array;
                array = new T[array.Length * 2];

                for(int i = 0; i < last.Length; i++)
                    array[i] = last[i];
            }

            array[index++] = value;

            return value;
        }

        public T Pop()
        {
            if(index <= 0)
                throw new InvalidOperationException(GetType() + " is empty");

            return array[--index];
        }
    }
}
