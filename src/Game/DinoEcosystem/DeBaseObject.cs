/*
 * A base MonoBehaviour that gives game objects shortcuts to the root singleton's scenes, managers
 * and world. It also provides position, rotation and tile helpers backed by the transform. The
 * shortcuts are resolved again through DeRoot.Instance on every access, so they always point to
 * whichever scene objects are current at that moment. Tile and floor values come from
 * CenterPosition, which subclasses can override to move the reference point.
 */
using UnityEngine;

namespace Zensator.Game.DinoEcosystem
{
    public class DeBaseObject : MonoBehaviour
	{
		#region Properties
		public DeRoot ClientRoot => DeRoot.Instance;
		public DeScene_Lobby Scene_Lobby => ClientRoot.Scene_Lobby;
		public DeScene_DinoWorld Scene_DinoWorld => ClientRoot.Scene_DinoWorld;
		public JSceneManager SceneManager => ClientRoot.SceneManager;
		public Camera UnityCamera => Scene_DinoWorld.MainCamera;
		public DeWindow_DinoWorld Window_DinoWorld => Scene_DinoWorld.Setting.Window_Main;
		public DeAssetManager AssetManager => ClientRoot.AssetManager;
		public DeDinoWorld DinoWorld => Scene_DinoWorld.DinoWorld;
		public DeBackground Background => DinoWorld.Background;

		public Vector3 Position { get => transform.position; set => transform.position = value; }
		public Vector3 LocalPosition { get => transform.localPosition; set => transform.localPosition = value; }
		public Quaternion Rotation { get => transform.rotation; set => transform.rotation = value; }
		public Quaternion LocalRotation { get => transform.localRotation; set => transform.localRotation = value; }
		/// <summary>
		/// The setter keeps only yaw: any pitch or roll already on the object is replaced by zero.
		/// </summary>
		public float RotationY { get => Rotation.eulerAngles.y; set => Rotation = Quaternion.Euler(0, value, 0); }
		public float LocalRotationY { get => LocalRotation.eulerAngles.y; set => LocalRotation = Quaternion.Euler(0, value, 0); }
		public virtual Vector3 CenterPosition { get => Position; set => Position = value; }
		public virtual Vector3 ForwardDirection { get => transform.forward; set => transform.rotation = Quaternion.LookRotation(value); }
		public virtual Vector3 LocalForwardDirection { get => transform.localRotation * Vector3.forward; set => transform.localRotation = Quaternion.LookRotation(value); }
		public virtual Vector3 RightDirection { get => transform.right; }
		public virtual Vector3 UpDirection { get => transform.up; }
		/// <summary>
		/// Setting a tile places CenterPosition at that tile's world point; for example, (1,0,2)
		/// becomes (2,0,4) with TileSize 2.
		/// </summary>
		public virtual Vector3Int TilePosition { get => DeBase.ToTilePosition(CenterPosition); set => CenterPosition = DeBase.ToWorldPosition(value); }
		/// <summary>
		/// Floor is the tile index of the center's height, so a y of 2.5 gives (2.5+1)/2 = 1.75,
		/// which is floor 1.
		/// </summary>
		public virtual int Floor => DeBase.ToTilePosition(CenterPosition.y);
		#endregion

		#region Methods

		/// <summary>
		/// Calls Unity's static Object.Destroy on the whole GameObject, which removes it at the end
		/// of the current frame rather than immediately.
		/// </summary>
		public virtual void Destroy()
		{
			Destroy(gameObject);
		}
		#endregion
	}
}
