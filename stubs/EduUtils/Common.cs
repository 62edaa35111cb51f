// Stand-in for the maker's EduUtils framework: the camera, serializable rows of arrays, the ReadOnly attribute.
using System;
using System.Collections;
using System.Collections.Generic;
using EduUtils.Visual;
using UnityEngine;

namespace EduUtils.Common
{
    // The game's camera: the engine's main camera.
    public class EDUCam
    {
        public static EDUCam Instance { get; } = new EDUCam();

        public Camera attachedCamera => Camera.main;
    }

    // One row of a two-dimensional array, as Unity serializes it; foreach walks its elements.
    [Serializable]
    public class MultiDimensionalArray<T> : IEnumerable<T>
    {
        public T[] elements;

        public MultiDimensionalArray() : this(0)
        {
        }

        public MultiDimensionalArray(int size)
        {
            elements = new T[size];
        }

        public T this[int index]
        {
            get => elements[index];
            set => elements[index] = value;
        }

        public IEnumerator<T> GetEnumerator() => ((IEnumerable<T>)(elements ?? new T[0])).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    [Serializable]
    public class MultiDimensionalSpriteArray : MultiDimensionalArray<ObjectSequence>
    {
    }

    [Serializable]
    public class MultiDimensionalGameObjectArray : MultiDimensionalArray<GameObject>
    {
    }

    // Shows a field read-only in Unity's inspector; no effect here.
    [AttributeUsage(AttributeTargets.Field)]
    public class ReadOnlyAttribute : Attribute
    {
    }
}
