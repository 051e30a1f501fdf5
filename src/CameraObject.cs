/*
 * A marker component with no members of its own; CameraManager uses it for mainCam's cached
 * transform.
 */
using UnityEngine;

public class CameraObject : ObjectBase {
}
