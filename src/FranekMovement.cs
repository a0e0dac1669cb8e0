/*
 * Walks Franek with a CharacterController between Fireplace1, Piec and the table for finished
 * dishes, and tells FranekController what to do on arrival. A target comes from a mouse click on a
 * "CookPlace" collider or from GoToFireplace, TakeDinerToTable and GoToCounter; each sets
 * _targetPosition and the move flag, and most also set nextState. Update moves toward the target
 * until it is within minDistance, then nextState picks the follow-up: start cooking, leave the
 * dish, or stand. Order icons on CanvasIcons are kept floating above Franek.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CharacterController))]
public class FranekMovement : MonoBehaviour
{

    /// <summary>
    /// How fast Franek movs
    /// </summary>
    public float speed;

    /// <summary>
    /// How fast Franek rotates
    /// </summary>
    public float rotationSpeed;

    /// <summary>
    /// Where Franek puts the diner when food is ready
    /// </summary>
    public GameObject DinerLeaveTable;

    /// <summary>
    /// If Franek carries the diner with himself
    /// </summary>
    public bool HasDiner;

    private Camera mainCamera;

    private CharacterController controller;

    private FranekController franek;

    private Vector3 _targetPosition;

    /// <summary>
    /// What is the next state for Franek after movement
    /// </summary>
    private FranekController.AnimationState nextState;

    /// <summary>
    /// Do Franek move?
    /// </summary>
    private bool move;
    public GameObject Fireplace1;
    public GameObject Piec;
    private const float minDistanceDefault = 0.35f;
    private const float minDistanceLeave = 0.6f;
    /// <summary>
    /// Arrival radius. TakeDinerToTable and GoToCounter widen it to 0.4 and only LeaveDiner puts it
    /// back to 0.35, so GoToFireplace uses whichever value is current.
    /// </summary>
    public float minDistance = minDistanceDefault;


    // Use this for initialization
    void Start()
    {
        franek = this.GetComponent<FranekController>();
        mainCamera = Camera.main;

        controller = this.GetComponent<CharacterController>();

        _targetPosition = this.transform.position;
        // nextState is still its default, Null, here, so reaching the table after this walk falls
        // through to the Standing branch.
        this.GoToCounter();
    }
    public Canvas CanvasIcons;

    private FranekController franekController;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {
            Ray mouseRay = mainCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            // The ray reaches at most 20 units, and HasOrders is checked last, so its log line
            // appears only when a cook place was actually hit.
            if (Physics.Raycast(mouseRay, out hit, 20) && hit.collider.tag == "CookPlace" && franek.HasOrders)
            {
                _targetPosition = hit.point;
                this.nextState = FranekController.AnimationState.StartCooking;
                move = true;
            }
        }

        if (move)
        {
            float distance = Vector3.Distance(this.transform.position, _targetPosition);
            if (distance < minDistance)
            {
                move = false;
                // The target is pinned to the current position so Move stops turning and stepping
                // before the pending nextState is dispatched.
                _targetPosition = this.transform.position;
                if (this.nextState == FranekController.AnimationState.StartCooking)
                {
                    this.franek.StartCooking();
                }
                else if (nextState == FranekController.AnimationState.LeaveDiner)
                {
                    LeaveDiner();
                }
                else
                {
                    this.franek.SetCurrentAnimationState(FranekController.AnimationState.Standing);
                }

                // check if Player has the Diner
                if (HasDiner)
                {
                    // This runs after the nextState branch, so after TakeDinerToTable both the
                    // private LeaveDiner (order bookkeeping) and FranekController.LeaveDiner
                    // (sound, animation, hiding the dish) run on the same arrival.
                    this.franek.LeaveDiner();
                    HasDiner = false;
                }
            }
            Move();
        }

        if (this.CanvasIcons != null)
        {
            // Icons are matched by GameObject name against Order1 and Order2; the second sits 0.1
            // to the right and 0.1 higher so the two do not overlap.
            foreach (Transform orderIcon in this.CanvasIcons.transform.GetChild(0))
            {
                if (orderIcon.name.Equals(franek.Order1.name))
                {
                    orderIcon.gameObject.transform.position = new Vector3(base.gameObject.transform.position.x, base.gameObject.transform.position.y + 1f, base.gameObject.transform.position.z);
                }
                if (orderIcon.name.Equals(franek.Order2.name))
                {
                    orderIcon.gameObject.GetComponent<Image>().transform.position = new Vector3(base.gameObject.transform.position.x + 0.1f, base.gameObject.transform.position.y + 1.1f, base.gameObject.transform.position.z);
                }
            }
        }
    }

    /// <summary>
    /// Needs a non-empty OrdersQueue. The head order is shown on the first inactive ready slot
    /// before RemoveFirstOrder moves it from OrdersQueue to OrdersReady, so these calls must stay
    /// in this order.
    /// </summary>
    private void LeaveDiner()
    {
        if (!franek.readyOrderInKitchen1.activeSelf)
        {
            franek.readyOrderInKitchen1.GetComponent<ReadyOrderController>().SetActive(true, FranekController.Instance.OrdersQueue[0]);
        }
        else
        {
            franek.readyOrderInKitchen2.GetComponent<ReadyOrderController>().SetActive(true, FranekController.Instance.OrdersQueue[0]);
        }
        franek.RemoveFirstOrder();

        
        this.franek.SetCurrentAnimationState(FranekController.AnimationState.Standing);
        this.minDistance = minDistanceDefault;
        // If another order is still queued, Franek heads straight back to the matching fireplace
        // for it.
        if (franek.OrdersQueue.Count > 0) {
            Order order = franek.OrdersQueue[0];
            GoToFireplace(order.Request.TypeOfContainer);


        }
    }

    private void Move()
    {
        if (this.transform.position != _targetPosition)
        {
            Quaternion newLookRotation = Quaternion.LookRotation(_targetPosition - this.transform.position);
            // return the y value to old orientation
            newLookRotation.x = 0;
            newLookRotation.z = 0;

            // rotate
            this.transform.rotation = Quaternion.Slerp(this.transform.rotation, newLookRotation, rotationSpeed * Time.deltaTime);

            // SimpleMove takes a velocity in units per second and applies gravity itself, so speed
            // is not multiplied by deltaTime here.
            controller.SimpleMove(this.transform.forward * speed );

            if (this.franek.currentAnimation != FranekController.AnimationState.Walking)
            {
                this.franek.SetCurrentAnimationState(FranekController.AnimationState.Walking);
            }
        }
    }

    /// <summary>
    /// HasDiner and nextState LeaveDiner make Update run both leave steps when the table is
    /// reached.
    /// </summary>
    public void TakeDinerToTable()
    {
        _targetPosition = this.DinerLeaveTable.transform.position;
        move = true;
        HasDiner = true;
        this.nextState = FranekController.AnimationState.LeaveDiner;
        this.minDistance = 0.4f;
    }
    public void GoToCounter()
    {
        _targetPosition = this.DinerLeaveTable.transform.position;
        this.move = true;
        this.minDistance = 0.4f;
    }
    public void GoToFireplace(DishWishController.DishContainer container)
    {
        // Bowls go to Fireplace1 and plates to Piec. Any other container keeps the current target,
        // so cooking starts wherever that target lies.
        switch (container)
        {
            case (DishWishController.DishContainer.Bowl):
                _targetPosition = this.Fireplace1.transform.position;
                break;
            case (DishWishController.DishContainer.Plate):
                _targetPosition = this.Piec.transform.position;
                break;
        }
        this.nextState = FranekController.AnimationState.StartCooking;
        move = true;
    }
}
