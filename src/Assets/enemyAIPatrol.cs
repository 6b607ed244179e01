/*
 * Moves a NavMeshAgent between random ground points near its own position and picks a new point
 * once within 10 units of the current one.
 */
using UnityEngine;
using UnityEngine.AI;
using TMPro;
public class enemyAIPatrol : MonoBehaviour
{
    private GameObject player;
    private NavMeshAgent agent;
    [SerializeField] private LayerMask groundLayer;
    [SerializeField] private LayerMask playerLayer;
    
    private Vector3 destPoint;
    private bool walkpointSet;
    [SerializeField] private float range;


    private void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        player = GameObject.Find("Player");
    }
    private void Update()
    {
        // On the frame E goes down, the target becomes the player's position; patrol resumes next
        // frame and steers there while a walk point is still set.
        if (!Input.GetKeyDown(KeyCode.E))
        {
            Patrol();
        }
        else
        {
            destPoint = player.GetComponent<Transform>().position;
        }
    }

   private void Patrol()
    {
        if (!walkpointSet) SearchForDestination();

        if (walkpointSet)
            agent.SetDestination(destPoint);

        if (Vector3.Distance(transform.position, destPoint) < 10f)
            walkpointSet = false;
        
    }

    private void SearchForDestination()
    {
        // Tries one random offset within plus or minus range on x and z, kept only if a downward
        // ray from the agent's height hits groundLayer.
        float moveZ = Random.Range(-range, range);
        float moveX = Random.Range(-range, range);
        destPoint = new Vector3(transform.position.x + moveX, transform.position.y, 
            transform.position.z + moveZ);
        
        if (Physics.Raycast(destPoint, Vector3.down, Mathf.Infinity, groundLayer))
        {
            walkpointSet = true;
                  
            
        }

    }
    

}
