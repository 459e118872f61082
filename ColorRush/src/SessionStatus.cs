/*
 * Session lifecycle states; Unknown is zero, the default for unset values.
 */
using UnityEngine;

public enum SessionStatus
{
    Unknown,
    Open,
    Active,
    Complete,
    Abandoned,
}
