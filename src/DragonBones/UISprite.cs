/*
 * Shows a mesh built elsewhere as a uGUI graphic. It generates no vertices itself, and instead
 * hands sharedMesh to its CanvasRenderer at the pre-render rebuild and again every frame.
 */
using UnityEngine;

namespace DragonBones {
	public class UnityTextureData : TextureData {
	}

	[DisallowMultipleComponent]
	[ExecuteInEditMode]
	[RequireComponent(typeof(CanvasRenderer), typeof(RectTransform))]
	public class UnityUGUIDisplay : UnityEngine.UI.MaskableGraphic {
		#region prvate VARIABLE
		UnityEngine.Texture _Texture;
		[HideInInspector]
		public Mesh sharedMesh;
		#endregion

		#region public FUNCTION
		public override Texture mainTexture {
			get {
				// With no texture assigned, the material's own texture is used.
				return _Texture == null ? material.mainTexture : _Texture;
			}
		}

		public Texture texture {
			get {
				return _Texture;
			}
			set {
				// An unchanged value returns early, so the material is not marked dirty for
				// nothing.
				if(_Texture == value) {
					return;
				}

				_Texture = value;
				SetMaterialDirty();
			}
		}
		#endregion

		#region protected -- override --
		protected override void OnPopulateMesh(UnityEngine.UI.VertexHelper vh) {
			// The vertex list is left empty so that uGUI's generated geometry never takes the
			// place of sharedMesh.
			vh.Clear();
		}

		public override void Rebuild(UnityEngine.UI.CanvasUpdate update) {
			base.Rebuild(update);
			if(canvasRenderer.cull) {
				return;
			}

			if(update == UnityEngine.UI.CanvasUpdate.PreRender) {
				canvasRenderer.SetMesh(sharedMesh);
			}
		}
		#endregion
		
		#region prvate FUNCTION
		void Update() {
			canvasRenderer.SetMesh(sharedMesh);
		}
		#endregion
	}
}
