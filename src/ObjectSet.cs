/*
 * Serializable holder for one GameObject array, so groups of objects can be stored as elements.
 */
using UnityEngine;
using System;

[Serializable]
public class ObjectSet
{
    public GameObject[] objects;
}
