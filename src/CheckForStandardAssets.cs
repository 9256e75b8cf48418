/*
 * Component marked to run in edit mode as well as play mode, with an empty Awake.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CheckForStandardAssets : MonoBehaviour
{
    private void Awake()
    {

    }
}
