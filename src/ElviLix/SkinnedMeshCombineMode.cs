/*
 * Three modes for combining skinned meshes into single or multiple renderers.
 */
namespace ElviLix
{
	public enum SkinnedMeshCombineMode
	{
		SingleRenderer,
		MultipleRenderers,
		SingleRendererU3DImpl
	}
}
