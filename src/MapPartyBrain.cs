using UnityEngine;

public class MapPartyBrain : MonoBehaviour
{
    public Vector3 randomPoint = new Vector3(-1,-1,-1); //if we want them to end up at a random point on the planet.
    public GameObject objectiveObject; //What are we going to?
    public string objectiveString = ""; //String we use when they complete the objective.
    public bool onSamePlanet;

    void Awake()
    {
        // Runs the observe and orient steps once before the first Update, so onSamePlanet is set
        // from the start.
        Observe();
        Orient();
        
    }

    // Update is called once per frame
    void Update()
    {
        // The full observe, orient, decide, act cycle runs every frame, and each pass writes
        // targetRef back.
        MapOODA();
    }

    private void OnEnable() {
        // The subscription is paired with the removal in OnDisable, so a disabled party no longer
        // receives serialize broadcasts.
        Common.SerializeMonoBroadcast += SerializeThings;
    }
    private void OnDisable() {
        Common.SerializeMonoBroadcast -= SerializeThings;
    }

    void MapOODA() {
        Observe();
        Orient();
        Decide();
        Act();
    }

    void Observe() {
        GetObjective();
    }

    void Orient() {
        onSamePlanet = objectiveOnPlanet();
    }

    void Decide() {
        //We don't much of a plan. However, likely that we'll get an objective at some point, and decide things then.
        SerializeThings();
    }

    void Act() {
        // The checks are not exclusive. Escort patrols, and Pillage moves only when the objective
        // shares this party's planet.
        if (gameObject.GetComponent<PartyMono>().campaignParty.purpose == CampaignParty.PartyObjective.Escort) {Patrol();}

        if (onSamePlanet && gameObject.GetComponent<PartyMono>().campaignParty.purpose == CampaignParty.PartyObjective.Pillage) {
            MoveToPoint(objectiveObject.transform.position);
        }

    }



    // Observe functions
    void GetObjective() {
        // The objective string is copied from targetRef only while it is still empty. Afterwards
        // the local value wins and is written back in SerializeThings.
        if (objectiveString == "" && GetComponent<PartyMono>().campaignParty.targetRef != null) {
            objectiveString = GetComponent<PartyMono>().campaignParty.targetRef;
        }

        // The objective is resolved only once. After that it is kept until the object is destroyed
        // and compares equal to null.
        if (objectiveObject == null) {
            // Pillage and Attack both target the player token.
            if (isPillage() || isAttack())  {objectiveObject = Master.staticMaster.playerTokenTrue;}
            if (isEscort())                 {
                objectiveObject = GameObject.Find(objectiveString); //null while the name is empty or the settlement is inactive; tried again next frame
                // An escorted settlement is told that this party is its guard.
                if (objectiveObject != null && objectiveObject.GetComponent<SettlementBrain>() != null) {objectiveObject.GetComponent<SettlementBrain>().guardParty = this.gameObject;}
            }
        }
    }

    bool isAttack() {if (gameObject.GetComponent<PartyMono>().campaignParty.purpose == CampaignParty.PartyObjective.Attack) {return true;} return false;}
    bool isPillage() {if (gameObject.GetComponent<PartyMono>().campaignParty.purpose == CampaignParty.PartyObjective.Pillage) {return true;} return false;}
    bool isEscort(){if (gameObject.GetComponent<PartyMono>().campaignParty.purpose == CampaignParty.PartyObjective.Escort) {return true;} return false;}

    /// <summary>
    /// If there is no objective, "" is compared with hostPlanet, so the result is true only when
    /// hostPlanet is also "". When both components are present, the settlement's homePlanet
    /// overrides the party's planet.
    /// </summary>
    bool objectiveOnPlanet() {
        string localPlanet         = GetComponent<PartyMono>().campaignParty.hostPlanet;
        string objectivePlanet     = "";
        if (objectiveObject != null) {
            if (objectiveObject.GetComponent<PartyMono>() != null) {objectivePlanet = objectiveObject.GetComponent<PartyMono>().campaignParty.hostPlanet;}
            if (objectiveObject.GetComponent<SettlementMono>() != null) {objectivePlanet = objectiveObject.GetComponent<SettlementMono>().assignedSettlement.homePlanet;}
        }
        if (objectivePlanet == localPlanet) {return true;}
        return false;
    }

    //Act Functions
    void Patrol() {

    }

    void MoveToPoint(Vector3 destination) {

        // Works in the XY plane. z is dropped and the destination becomes an offset from this
        // object.
        destination.z = 0;
        Vector3 myPosition = this.transform.position;
        destination.x = destination.x - myPosition.x;
        destination.y = destination.y - myPosition.y;


        //Rule of thumb: if you want to get the rotation vector, take the arctangent of Gamma, delta it and the angle

        //This tells the object to look at a vector (destination), which here is the angle at which the object should move to
        float angle = Mathf.Atan2(destination.y, destination.x) * Mathf.Rad2Deg;

        //rotation correction, in degrees
        angle += Rules.rotationAdjust;
        //this gets the rotation, except rotation means the rotation of an object around its local Z axis (measured in degrees)
        this.gameObject.transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
        // Movement is along the rotated local up axis, at 0.1 units per second, scaled by
        // deltaTime.
        float translationValue = .1f;
        //Once rotation is made, apply tranlsation
        this.gameObject.transform.Translate(new Vector3(0, Time.deltaTime * translationValue, 0));
    }

    //Decide functions
    void SerializeThings() {
        // Pushes the local objective into campaignParty so it persists with the party data.
        GetComponent<PartyMono>().campaignParty.targetRef = objectiveString;
    }
    
    }
