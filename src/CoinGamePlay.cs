/*
 * Lets a coin fall until it enters a Platform-tagged trigger, then holds it at a fixed height.
 * createTextMesh spawns a popup showing number_coin.
 */
using UnityEngine;

public class CoinGamePlay : MonoBehaviour
{
    public GameObject tMCoin;
    public int number_coin=5;
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Platform")
        {
            // Clearing gravity and velocity stops the fall, so the coin stays where the y snap
            // puts it.
            GetComponent<Rigidbody2D>().gravityScale = 0;
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            transform.position = new Vector3(transform.position.x, -1.8f, 0);

        }
    }

    public void createTextMesh()
    {
        GameObject post = Instantiate(tMCoin, transform.position + new Vector3(0, 0.2f, 0), Quaternion.identity);
        post.GetComponent<TextmeshBlood>().Blood = number_coin;
    }
}
