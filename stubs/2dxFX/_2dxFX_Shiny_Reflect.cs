// Stand-in for 2DxFX's _2dxFX_Shiny_Reflect: the shiny-reflection sprite effect; nothing is drawn here, the game only switches it on and off.
using UnityEngine;

public class _2dxFX_Shiny_Reflect : MonoBehaviour
{
}
