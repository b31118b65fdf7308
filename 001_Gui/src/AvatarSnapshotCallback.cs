/*
 * Declares the handler type that receives a captured avatar snapshot texture.
 */
using UnityEngine;

public delegate void AvatarSnapshotCallback(Texture2D snapshot);
