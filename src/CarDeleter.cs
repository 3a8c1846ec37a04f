/*
 * While the shoot toolbar button is on, each left click that hits a Car-layer object destroys it
 * with a random explosion sound and effect and raises a crime level; reaching crimeThres sets
 * isPolice, which drains the level over time.
 */
using UnityEngine;

public class CarDeleter : MonoBehaviour
{
    public AudioSource source;
    public AudioClip[] explClips;
    public GameObject expl;

    Button_Toolbar butShoot;

    float policeLevel = 0;
    public float crimeInc, crimeThres;

    public bool isPolice;
    public float polDecr;

    void Awake(){
        butShoot=GameObject.Find("ToolButton_WrenchOrShoot").GetComponent<Button_Toolbar>();
    }

    // Update is called once per frame
    void Update()
    {
        if(butShoot.IsOn){
            if(Input.GetMouseButtonDown(0)){
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                int layerMask = LayerMask.GetMask("Car");
                // Only the Car layer is tested, up to 999 units away.
                if (Physics.Raycast(ray, out hit,999, layerMask)) {

                  source.clip=explClips[Random.Range(0,explClips.Length)];
                  source.Play();
                  Destroy(hit.transform.gameObject);
                  GameObject expla = Instantiate(expl);
                  expla.transform.position=hit.point;
                  policeLevel+=crimeInc;
                }
            }
        }


        // Decay runs only at or above crimeThres, so the level settles just under it: with
        // crimeInc 1 and crimeThres 3, the third kill turns police on until the level drains below
        // 3, and the next kill turns it on again.
        if(policeLevel>=crimeThres){
            isPolice=true;
        }else{
            isPolice=false;
        }

        if(isPolice){
            policeLevel-=polDecr*Time.deltaTime;
        }

    }
}
