// Stand-in for the DragonBones runtime's texture-atlas entry (namespace DragonBones): only the base type that src's UnityTextureData extends.
namespace DragonBones {
    public abstract class TextureData {
    }
}
