/*
 * Single tap callback that receives a TouchEvent and returns a bool.
 */
using UnityEngine;

public interface ITappable
{
    bool OnTapped(TouchEvent evt);
}
