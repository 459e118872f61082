/*
 * An empty Unity component with no fields or behaviour.
 */
using System;
using Extensions;
using UnityEngine;
using Random = UnityEngine.Random;

namespace ColorRush
{
    public class SortedBlendDatabaseEditor : MonoBehaviour
    {
    }
}
