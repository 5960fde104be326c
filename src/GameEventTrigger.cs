/*
 * Runs scripted game events when the player walks into this trigger volume. On entry,
 * CheckIfAvailableEvent goes through gameEvents in list order and runs each event whose criteria
 * pass, waiting for it to end before testing the next one. ExecuteEvent first resolves every
 * take's actor and applies the event's camera and player locks, then plays the takes one after
 * another and resets the event. isBusy is set while an event runs, so further entries are ignored
 * until it clears.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class GameEventTrigger : MonoBehaviour
{
   public List<GameEvent> gameEvents;
   
   public bool isBusy = false;

   public  void Awake ()
   {
       // Hides the mesh, if there is one, so the trigger volume is invisible during play.
       if (GetComponent<MeshRenderer> ())
           GetComponent<MeshRenderer> ().enabled = false;
   }

   public  void OnTriggerEnter (Collider other)
   {
       if(isBusy)
           return;
       
       if(other.tag == "Player")
           StartCoroutine(CheckIfAvailableEvent());
   }

   public IEnumerator CheckIfAvailableEvent ()
   {
       foreach (GameEvent gameEvent in gameEvents)
       {

           if(gameEvent.CheckCriterias())
           {
               yield return StartCoroutine(ExecuteEvent (gameEvent));
           }
           
       }
   }
   
   public IEnumerator ExecuteEvent (GameEvent gameEvent)
   {
       isBusy = true;
       // Must run before the take loop, since each take is played through the actorBehaviour
       // cached here.
       EnumerateGameEventActors(gameEvent);
       CheckGameEventSettings(gameEvent);
       
       foreach (GameEventTake take in gameEvent.takes)
       {
           yield return StartCoroutine(take.actorBehaviour.PlayTake(take));
       }

       gameEvent.ResetGameEvent();
       
       isBusy = false;
   }
   
   /// <summary>
   /// Caches each take's GameEventActor, enables it with SetGameEventActor when it is disabled, and
   /// records each actor only once in gameEvent.actors.
   /// </summary>
   public void EnumerateGameEventActors(GameEvent gameEvent)
   {
       foreach (GameEventTake take in gameEvent.takes)
       {
           var actorObj = GetActorGameObject(take);

           take.actorBehaviour = actorObj.GetComponent<GameEventActor>();

           if(!take.actorBehaviour.enabled)
           {
               print(take.actorBehaviour.enabled);
               take.actorBehaviour.SetGameEventActor();
           }
           
           if(!gameEvent.actors.Contains(take.actorBehaviour))
               gameEvent.actors.Add(take.actorBehaviour);
       }
   }

   public GameObject GetActorGameObject(GameEventTake take)
   {
       GameObject actorObj = take.actorGameObject;

       // Player and Camera are found by their controllers; other choices use take.actorGameObject.
       switch (take.actor)
       {
           case TakeActor.None:
               break;

           case TakeActor.Player:
               actorObj = PlayerController.GetGameObject();
               break;

           case TakeActor.NPC:
               break;
           
           case TakeActor.Camera:
               actorObj = CameraController.GetGameObject ();
               break;
           
           case TakeActor.OtherObject:
               break;
       }

       return actorObj;
   }

   public void CheckGameEventSettings (GameEvent gameEvent)
   {
       // The player and camera actors are fetched on every run, whether or not the event locks
       // them.
       gameEvent.playerActor = PlayerController.single.gameObject.GetComponent<GameEventActor> ();
       gameEvent.cameraActor = CameraController.GetGameObject ().GetComponent<GameEventActor> ();
       
       if(gameEvent.lockCamera)
           if(!gameEvent.cameraActor.enabled)
               gameEvent.cameraActor.SetGameEventActor();
       
       if(gameEvent.lockPlayer)
       {
           if(!gameEvent.playerActor.enabled)
               gameEvent.playerActor.SetGameEventActor();
               
           PlayerController.GoIdle();
       }
   }
}
