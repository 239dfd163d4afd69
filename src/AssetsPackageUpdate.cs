/*
 * Empty component that also runs in edit mode; AssetsPackage requires it.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AssetsPackageUpdate : MonoBehaviour {
}
