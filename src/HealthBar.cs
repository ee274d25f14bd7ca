using UnityEngine;
using UnityEngine.UI;

public class HealthBar : MonoBehaviour
{
    public GameObject master;
    public Slider armorBar;
    public Slider healthBar;
    private CombatEntity wounded;

    // Start is called before the first frame update
    void Start()
    {
        Assign();
    }

    // Update is called once per frame
    void Update()
    {
        UpdateBars();
    }

    private void Assign()
    {
        // Resolved once at Start, so a later change of actor on master is not picked up.
        wounded = master.Control().actor;
    }

    private void UpdateBars()
    {
        // Recomputed every frame as element 0 over element 1 of each pair.
        float armorCurrent = wounded.armor.durability[0] / wounded.armor.durability[1];
        float healthCurrent = wounded.hp[0] / wounded.hp[1];
        armorBar.value = armorCurrent;
        healthBar.value = healthCurrent;
    }
}
