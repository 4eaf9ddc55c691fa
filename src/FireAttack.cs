/*
 * Moves a projectile forward each frame; when it hits an object tagged or layered Player, it
 * spawns a blood effect, removes 20 health unless the player is sitting, and destroys itself.
 */
using UnityEngine;
using Invector;
using Invector.CharacterController;

public class FireAttack : MonoBehaviour
{
    public GameObject bloodParticles;

    void Update()
    {
        // Moves 30 units per second along the local forward axis.
        gameObject.transform.Translate(Vector3.forward * Time.deltaTime * 30);
    }

    private void OnCollisionEnter(Collision col)
    {
        //bullet hit player
        if (col.gameObject.tag == "Player" || col.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            Vector3 hitPos = col.contacts[0].point;
            Destroy(Instantiate(bloodParticles, hitPos, Quaternion.identity), 5);
            
            if (!GamePlay.instance.isSit)
            {
                col.gameObject.GetComponent<vThirdPersonMotor>().currentHealth -= 20;
            }
            Destroy(gameObject);
        }
        
    }
}
