/*
 * Flips a named bool parameter on this object's Animator, choosing the name by index from
 * parametersList.
 */
using UnityEngine;
using System;


[RequireComponent(typeof(Animator))]
public class MyAnimatorController : MonoBehaviour
{

    public AnimatorOptions[] parametersList;
    private Animator animator;


    // Use this for initialization
    void Start()
    {
        // Cached in Start, so transitAnimations must not be called before Start has run.
        animator = GetComponent<Animator>();
    }

    public void transitAnimations(int index)
    {
        String parameterName = parametersList[index].nameOfParameter;
        bool paramValue = animator.GetBool(parameterName);
        animator.SetBool(parameterName, !paramValue);
    }

   
}
[System.Serializable]
public struct AnimatorOptions
{
    [SerializeField]
    public string nameOfParameter;

}
