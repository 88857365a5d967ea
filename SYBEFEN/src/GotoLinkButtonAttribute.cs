/*
 * An empty PropertyAttribute that only marks a serialized field and carries no data.
 */
using UnityEngine;

public class GotoLinkButtonAttribute : PropertyAttribute
{
    public GotoLinkButtonAttribute()
    {
    }
}
