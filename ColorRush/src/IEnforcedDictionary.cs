/*
 * Declares a two-way conversion between an object and an EnforcedDictionary, letting a type
 * serialize itself and restore its state from one.
 */
using UnityEngine;

public interface IEnforcedDictionary 
{
    /// <summary>
    /// Returns a serialized version of an object
    /// </summary>
    EnforcedDictionary ToEnforcedDictionary();

    /// <summary>
    /// Deserializes an object
    /// </summary>
    void FromEnforcedDictionary(EnforcedDictionary source);
}
