using UnityEngine;

// 예비용. 후에 사용할 가능성이 있어서 만들어줌.
public class ShopDisplayManager : MonoBehaviour
{
    /// <summary>
    /// Both callbacks are empty, so this component currently adds no behaviour.
    /// </summary>
    private void Start()
    {
    }

    private void Update()
    {
    }
}
