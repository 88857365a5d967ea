/*
 * Generic last-in-first-out pool on a Stack. GetObject pops a stored item or, when empty, builds
 * one with the factory. ReturnObject pushes an item only if it is not already stored, and
 * RemoveObject drops every equal entry.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

namespace SYBEFEN.Core
{
public class ObjectPool<T> {
    
    private Func<T> instantiator;
    private Stack<T> objects = new Stack<T>();
    
    public int Count {
        get {
            return objects.Count;
        }
    }
    
    public ObjectPool(Func<T> instantiator) : this(instantiator, 0){}
    
    /// <summary>
    /// Prefills by returning initialSize fresh items; 0 or a negative size creates none.
    /// </summary>
    public ObjectPool(Func<T> instantiator, int initialSize) {
        this.instantiator = instantiator;
        for (int iter = 0; iter < initialSize; iter++) {
            ReturnObject(instantiator());
        }
    }
    
    /// <summary>
    /// Handed-out items are not tracked, and Count covers only stored ones.
    /// </summary>
    public T GetObject() {
        if (objects.Count == 0) {
            return instantiator();
        }
        return objects.Pop();
        
    }
    
    /// <summary>
    /// The Contains check is linear, so a repeated return is ignored and one item can't be handed
    /// out twice.
    /// </summary>
    public void ReturnObject(T poolObject) {
        if (!IsInPool(poolObject))
        {
            objects.Push(poolObject);
        }

    }

    /// <summary>
    /// Stack.ToArray lists items top first, so pushing them back reverses the order: top A, B, C
    /// minus B leaves C on top, then A.
    /// </summary>
    public void RemoveObject(T obj) {
        T[] pooledObjects = objects.ToArray();
        objects.Clear();
        foreach (T element in pooledObjects) {
            if (!EqualityComparer<T>.Default.Equals(element, obj))
            {
                objects.Push(element);
            }
        }  
    }
    
    public bool IsInPool(T poolObject) {
        return objects.Contains(poolObject);
    }

}
}
