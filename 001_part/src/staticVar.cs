/// <summary>
/// Serializable has no effect here; the class declares no fields.
/// </summary>
[System.Serializable]
public class staticVar : UnityEngine.MonoBehaviour {
    /// <summary>
    /// Unity never calls Main on a MonoBehaviour; this runs only if invoked.
    /// </summary>
    public void Main() {}
}
