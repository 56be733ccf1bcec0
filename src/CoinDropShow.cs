using UnityEngine;

public class CoinDropShow : MonoBehaviour {

    public tk2dTextMesh textMeshCoin;
	// Update is called once per frame
	void Update () {
        // Refreshed every frame so the label follows any change to the stage coin count.
        textMeshCoin.text = GameManager.coinDropfollowStage.ToString();
        textMeshCoin.Commit();
    }
}
