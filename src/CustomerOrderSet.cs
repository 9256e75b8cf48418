/*
 * Builds one day's group of orders: on Awake it instantiates each order prefab as a child. Each
 * order has already chosen its costume in its own Awake. Any order that got CostumeNone has its
 * save file deleted and is destroyed, and the rest go into currentCustomerOrderList. isCompleted
 * ends true only if every kept order has progress equal to its target, which includes the case
 * where none are kept. Unfinished orders start listening for hat events.
 */
using System.Collections.Generic;
using UnityEngine;

public class CustomerOrderSet : MonoBehaviour
{
    [Header("DONT HAVE MORE THAN 3")]
    public CustomerOrder[] customerOrderList;
    public List<CustomerOrder> currentCustomerOrderList;

    public bool isCompleted;

    private void Awake()
    {
        InstantiateCustomerOrder();
    }

    private void InstantiateCustomerOrder()
    {
        isCompleted = true;
        currentCustomerOrderList = new List<CustomerOrder>();

        for (int i = 0; i < customerOrderList.Length; i++)
        {
            CustomerOrder co = Instantiate(customerOrderList[i], transform);

            if (co.costumeID != Costume.ID.CostumeNone)
            {
                currentCustomerOrderList.Add(co);

                // Equality is enough because IncreaseProgressAmount clamps progress at the target.
                bool isCOCompleted = co.progressAmount == co.successAmount;
                if (isCompleted)
                {                   
                    isCompleted = isCOCompleted;
                }

                if (!isCOCompleted)
                {
                    // Finished orders are never subscribed, so loaded completed progress cannot
                    // grow.
                    co.StartListening();
                }
            }
            else
            {
                co.DeleteProgress();
                Destroy(co.gameObject);
            }
        }
    }
}
