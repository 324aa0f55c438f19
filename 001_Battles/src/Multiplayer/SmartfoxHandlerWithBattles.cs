/*
 * Adds battle traffic on top of the SmartFox connection handler: it packs the player's move queue
 * into an "mq" extension request and turns incoming move queue and battle data responses into
 * local objects. listenForBattles attaches onBattleData and onMoveQueueData to the base class's
 * extension events, and fullDisconnect detaches them before the base disconnect runs. findBattle
 * sends a search to the lobby room and hooks battle room joins and user count changes, so the
 * player's team is sent to the battle room. Move queues from other users are rebuilt with Top and
 * Bottom swapped and handed on through onMoveQueuePrepared.
 */
using UnityEngine;
using Sfs2X;
using Sfs2X.Util;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;
using Sfs2X.Core;
using Battles;

namespace Multiplayer
{
    public class SmartfoxHandlerWithBattles : SmartfoxNewAccountMaker
    {
        public delegate void OnMoveQueuePrepared(BetterList<MoveQueueItem> aMoveQueue);
        public event OnMoveQueuePrepared onMoveQueuePrepared;

        /// <summary>
        /// Subscribes onUserJoinedLobby when the component is constructed, before Awake or Start
        /// run.
        /// </summary>
        public SmartfoxHandlerWithBattles()
        {
            this.onLobbyJoined += onUserJoinedLobby;
        }

        /// <summary>
        /// Static, so the count is shared by every instance and kept across scene loads; it only
        /// appears in debug text.
        /// </summary>
        public static int MOVE_QUEUE_SENDS = 0;

        //XXX When we disconnect ensure that we remove the user from all possible listeners on onBattleDataReceived
        //XXX Especially since this will be bound across loads
        public override void fullDisconnect()
        {
            // Removing a handler that was never added does nothing, so this is fine even if
            // listenForBattles was never called.
            this.stopListeningForBattles();
            base.fullDisconnect();
        }

        public void listenForBattles()
        {
            // Each call adds one more subscription, so two calls without stopListeningForBattles
            // between them make each handler run twice per response.
            onBattleDataReceived += new OnExtensionResponseReceived(onBattleData);
            onMoveQueueDataReceived += new OnExtensionResponseReceived(onMoveQueueData);
        }

        public void stopListeningForBattles()
        {
            onBattleDataReceived -= new OnExtensionResponseReceived(onBattleData);
            onMoveQueueDataReceived -= new OnExtensionResponseReceived(onMoveQueueData);
        }

        private void onUserJoinedLobby()
        {
            Debug.Log("onUserJoinedLobby");
        }

        //XXX Right now we are just sending the list of move ids, positions, speeds and targets
        public void sendMyMoveQueue(BetterList<MoveQueueItem> aMoveQueue)
        {
            // Each queue item becomes one SFSObject with five fields; enum values are sent as
            // ints.
            SFSArray queueArray = new SFSArray();

            MOVE_QUEUE_SENDS++;

            BattleBase.MultiplayerDebugText("Sending my move queue " + MOVE_QUEUE_SENDS);
            for (int i = 0; i < aMoveQueue.size; i++)
            {
                SFSObject thisMove = new SFSObject();
                MoveQueueItem thisMoveItem = aMoveQueue[i];

                BattleBase.MultiplayerDebugText("Sending move: " + thisMoveItem.moveData.Name + " - From Position: " + thisMoveItem.actionPosition.ToString());

                thisMove.PutInt("thisPosition", (int)thisMoveItem.actionPosition);
                thisMove.PutInt("thisMove", thisMoveItem.moveData.id);
                thisMove.PutFloat("thisSpeed", thisMoveItem.moveSpeed);
                thisMove.PutInt("thisTarget", (int)thisMoveItem.targetMonster);
                thisMove.PutInt("targetTeam", (int)thisMoveItem.targetTeam);

                queueArray.AddSFSObject(thisMove);
            }

            SFSObject moveQueueData = new SFSObject();
            moveQueueData.PutSFSArray("arr", queueArray);
            // The sender's own id goes with the queue, so a receiver can tell its own queue apart
            // from the opponent's.
            moveQueueData.PutInt("id", userID);

            ExtensionRequest request = new ExtensionRequest("mq", moveQueueData, battleRoom);
            Send(request);
        }

        private void onMoveQueueData(SFSObject aBattleData)
        {
            BattleBase.MultiplayerDebugText("onMoveQueueData Received was from " + aBattleData.GetInt("id") + " My ID is: " + SmartfoxHandler.REF.userID);

            // The response holds one object per team, each with an "id" and an "arr" of moves; the
            // entry whose id equals userID is skipped.
            SFSArray teams = (SFSArray)aBattleData.GetSFSArray("arr");
            for (int i = 0; i < teams.Size(); i++)
            {
                SFSObject teamObject = (SFSObject)teams.GetSFSObject(i);

                if (teamObject.GetInt("id") != userID)
                {
                    BetterList<MoveQueueItem> mq = new BetterList<MoveQueueItem>(); ;

                    SFSArray queueArray = (SFSArray)teamObject.GetSFSArray("arr");

                    for (int j = 0; j < queueArray.Size(); j++)
                    {
                        SFSObject thisMove = (SFSObject)queueArray.GetSFSObject(j);

                        EMonsterPos pos = (EMonsterPos)thisMove.GetInt("thisPosition");

                        // The sender's Top becomes Bottom here and Bottom becomes Top; any other
                        // position passes through unchanged.
                        if (pos == EMonsterPos.Top)
                            pos = EMonsterPos.Bottom;
                        else if (pos == EMonsterPos.Bottom)
                            pos = EMonsterPos.Top;

                        // Only the acting position is mirrored; the target team and target monster
                        // are cast back as received.
                        MoveQueueItem item = new MoveQueueItem(thisMove.GetFloat("thisSpeed"), MovesLib.REF.getMove(thisMove.GetInt("thisMove")), (ETeamPosition)thisMove.GetInt("targetTeam"), (EMonsterPos)thisMove.GetInt("thisTarget"), pos);
                        mq.Add(item);
                    }

                    // trigger queue prepared
                    if (onMoveQueuePrepared != null)
                    {
                        // Fires once per team that is not the player's, so two opposing teams
                        // would raise it twice.
                        onMoveQueuePrepared(mq);
                    }
                }
            }             
        }

        public void onBattleData(SFSObject aBattleData)
        {
            BattleBase.DebugText("BattleDataReceived: " + aBattleData.GetSFSArray("arr").Size());

            // Any size other than two is ignored, and the handler stays subscribed for a later
            // battle_data response.
            if (aBattleData.GetSFSArray("arr").Size() == 2)
            {
                new BattleInit(aBattleData);

                if (BattleInit.REF.teams[0].controlType == ETeamControllerType.SinglePlayerUser)
                {
                }

                // Unsubscribes itself so a later battle_data response cannot start a second
                // battle; the dispatch already under way still finishes.
                onBattleDataReceived -= new OnExtensionResponseReceived(onBattleData);

                // Expects the object tagged MainCamera to carry a BattleControllerMain component.
                BattleControllerMain btlController = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<BattleControllerMain>();
                Debug.Log("Go Multiplayer battle!");
                btlController.goMultiplayerBattle();
            }
        }

        public void findBattle()
        {
            SFSObject searchData = new SFSObject();

            searchData.PutInt("maxLevel", (int)PlayerMain.REF.maxLevelBattleMonster.level);

            ExtensionRequest request = new ExtensionRequest("find_battle", searchData, lobbyRoom);

            // Off first, so a second search hears each event once.
            this.onBattleJoined -= onBattleHasBeenJoined;
            this.onUserCountChange -= onBattleRoomUserCountChange;
            this.onBattleJoined += onBattleHasBeenJoined;
            this.onUserCountChange += onBattleRoomUserCountChange;

            Send(request);
        }

        /// <summary>
        /// Runs on a user count change in any room the client sees; the room argument is not
        /// checked.
        /// </summary>
        public void onBattleRoomUserCountChange(SFSRoom aRoom)
        {
            sendMyTeamToOpponent();
        }

        public void onBattleHasBeenJoined()
        {
            Debug.Log("Battle Room Joined");
            sendMyTeamToOpponent();
        }

        public void sendMyTeamToOpponent()
        {
            BattleBase.MultiplayerDebugText("Sending my team to opponent");

            // The team object is sent as stored on PlayerMain.REF, addressed to the joined room
            // whose name starts with "B".
            ExtensionRequest request = new ExtensionRequest("a_team", PlayerMain.REF.multiplayerBattleTeam, battleRoom);

            Send(request);
        }

        public void addRandomsToObj(SFSObject aAddToThis)
        {
            // Copies BattleRandomizer.myRandoms in order under "r", the same key the base class
            // reads when a "bat_randoms" response arrives.
            SFSArray rndArray = new SFSArray();

            for (int i = 0; i < BattleRandomizer.myRandoms.Length; i++)
            {
                rndArray.AddFloat(BattleRandomizer.myRandoms[i]);
            }

            aAddToThis.PutSFSArray("r", rndArray);
        }
    }
}
