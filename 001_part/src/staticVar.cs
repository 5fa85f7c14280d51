/// <summary>
/// Serializable has no effect here; the class holds only static fields, the state that every script
/// reads and sets.
/// </summary>
[System.Serializable]
public class staticVar : UnityEngine.MonoBehaviour {
    public static string stato, testoRecord;
    public static int punti, best, partite, sessione, playerDir, noADV, showUnityADV;
    public static bool record, aggiornaColori;

    /// <summary>
    /// Unity never calls Main on a MonoBehaviour; this runs only if invoked.
    /// </summary>
    public void Main() {}
}
