using UnityEngine;
/// <summary>
/// Start and Update are empty, so this component currently does nothing.
/// </summary>
public class MembershipCurrencyRewardUIController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
