using UnityEngine;

/// <summary>
/// Base of everything that fits itself to the screen: Adapted marks that it has been done once.
/// </summary>
public class AdapteInterface : MonoBehaviour {
	protected bool Adapted = false;
	
	public void Adaptation(){
		Adapted = true;
	}
	/// <summary>
	/// Moves the transform along y by the amount given, in world units.
	/// </summary>
	public void MoveBy(Transform target, float y){
		target.position = new Vector3(target.position.x, target.position.y + y, target.position.z);
	}
}
