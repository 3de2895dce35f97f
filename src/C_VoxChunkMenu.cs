using UnityEngine;

/// <summary>
/// The menu background's chunk: built as C_VoxChunk is. The menu scene has no C_PowerupManager, so
/// it places no path points.
/// </summary>
public class C_VoxChunkMenu : C_VoxChunk {
}
