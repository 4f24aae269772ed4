/*
 * Capped stack on a linked list: newest items sit at the front, and pushing onto a full stack
 * drops the oldest.
 */
using System;
using System.Collections.Generic;

namespace CydaTec.Core.Collections;

public class DropoutStack<T> : LinkedList<T>
{
    private readonly int _capacity;

    public DropoutStack(int capacity)
    {
        _capacity = capacity;
    }

    public void Push(T item)
    {
        // Capacity 2 holding b,a, pushing c leaves c,b.
        if (Count >= _capacity)
        {
            RemoveLast();
        }

        AddFirst(item);
    }

    public T Pop()
    {
        if (Count == 0)
        {
            throw new InvalidOperationException("Stack empty.");
        }

        var firstNode = First;
        RemoveFirst();
        return firstNode.Value;
    }
}
