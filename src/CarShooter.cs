/*
 * Launches a random car prefab from this object's position and facing every timeBetweenShots
 * seconds after an initial delayBeforeShooting, parenting each car under a shared CarContainer
 * object.
 */
using System;
using UnityEngine;

public class CarShooter : MonoBehaviour
{
    public GameObject[] cars;

    public float timeBetweenShots;
    float timeSinceLastShot;

    public float shotSpeed;

    public float delayBeforeShooting;
    float timeDelayed;

    public bool doubleSpeed;

    CarDeleter carDel;
    public GameObject carPolGO;

    //container method 
    public GameObject carContainer;

    void Awake(){
        // carDel is looked up only when a Player object exists.
        if(GameObject.Find("Player")!=null){
            carDel=GameObject.Find("Player").GetComponent<CarDeleter>();
        }
        // Starting the timer full fires the first car as soon as the delay has passed.
        timeSinceLastShot=timeBetweenShots;
        if(doubleSpeed){
            shotSpeed*=2;
        }
        // An existing CarContainer is reused, so several shooters share one parent.
        if(carContainer==null){
            if(GameObject.Find("CarContainer")==null){
                carContainer=new GameObject("CarContainer");

            }else{
                carContainer=GameObject.Find("CarContainer");
            }
        }
        

    }

    // Update is called once per frame
    void Update()
    {
        timeDelayed+=Time.deltaTime;
        if(timeDelayed>=delayBeforeShooting){
            timeSinceLastShot+=Time.deltaTime;
            if(timeSinceLastShot >= timeBetweenShots){

                GameObject newCar = Instantiate(cars[UnityEngine.Random.Range(0,cars.Length)]);

                newCar.transform.parent=carContainer.transform;

                newCar.name="Corolla";
                newCar.transform.position=this.transform.position;
                newCar.transform.rotation=this.transform.rotation;
                // The force is added once at spawn in the default Force mode, so shotSpeed scales
                // a single push rather than setting a speed.
                newCar.GetComponent<Rigidbody>().AddForce(newCar.transform.forward * shotSpeed);

                // Resetting to 0 drops any overshoot past timeBetweenShots, so intervals run
                // slightly longer than set.
                timeSinceLastShot=0;

            }

        }
        


    }
}
