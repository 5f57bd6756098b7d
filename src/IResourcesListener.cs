using UnityEngine;

/// <summary>
/// A widget that shows one resource. It registers itself with GuiBase, which calls
/// UpdateResources when that resource changes.
/// </summary>
public abstract class IResourcesListener : MonoBehaviour
{
	public abstract void AddResourceListener();

	public abstract void RemoveResourceListener();

	public abstract ResourceType GetResourceType();

	public abstract void UpdateResources();

	public abstract void AnimateListener();
}
