/*
 * The rain's texture animation, which RainController switches on and off with enabled. There is
 * no screen here, so there is no texture to animate: the component holds that state only.
 */
using UnityEngine;

public class AnimatedTexture : MonoBehaviour
{
}
