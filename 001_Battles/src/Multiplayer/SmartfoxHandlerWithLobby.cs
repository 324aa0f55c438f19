using UnityEngine;
using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Util;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Core;
using Sfs2X.Requests;

namespace Multiplayer
{
    /// <summary>
    /// Adds lobby chat and per-user accept flags stored as battle-room variables.
    /// </summary>
    public class SmartfoxHandlerWithLobby : SmartfoxHandlerBase
    {
        public SmartfoxHandlerWithLobby()
        {
        }

        public void Awake()
        {
            // Paired with the removal in OnDestroy, so a destroyed lobby handler is not called on
            // later lobby joins.
            onLobbyJoined += new OnLobbyJoined(onJoinedLobby);
        }

        public void OnDestroy()
        {
            onLobbyJoined -= new OnLobbyJoined(onJoinedLobby);
        }

        public override void fullDisconnect()
        {
            base.fullDisconnect();
        }

        public void sendChatMessage(string aMessage)
        {
            PublicMessageRequest request = new PublicMessageRequest(aMessage);
            // Bypasses Send's connected check, so the connection must exist.
            SmartfoxHandlerBase._connection.Send(request);
        }

        public User isAcceptVarOwnerInBattleRoom(SFSRoomVariable aVariable)
        {
            Debug.Log("Variable name is: " + aVariable.Name);
            if (aVariable.Name.StartsWith("Accept"))
            {
                //XXX Right now we strip the Accept Prefix from the Variable name, and use that since we are only supposed to be changing our own accept variables
                //XXX Technically this isn't 100 per cent accurate, since if we were nto supposed to be accepting, we wouldn't be in this server request then
                //XXX More ideal would be if we could embed the id in the RoomVariable itself

                //XXX Convert the remainder of the string to an int  - A easier method may exist in the newer API
                int ownerId = System.Convert.ToInt32(aVariable.Name.Substring(6));

                //XXX Notice we use the battle room not aVariable.OwnerRoom. Technically should be the same thing, but couldn't quite tell if the aVariable.OwnerRoom
                //XXX  would become "The lobby" instead, if the referecne was no longer good

                return battleRoom.GetUserById(ownerId);
            }
            return null;
        }

        public bool isMyAcceptanceVariable(SFSRoomVariable aVariable)
        {
            if (aVariable.Name == "Accept" + SmartfoxHandlerBase._connection.MySelf.Id)
                return true;

            else
                return false;
        }

        //XXX Right now all we are really doing here is marking ourselves as accepted, and the user count change even will handle starting the battle
        public void setMyGameAccept(bool aAccept)
        {
            // The name "Accept" plus this user's id is what isMyAcceptanceVariable matches and
            // what isAcceptVarOwnerInBattleRoom parses.
            SFSRoomVariable acceptVariable = new SFSRoomVariable("Accept" + SmartfoxHandlerBase._connection.MySelf.Id, aAccept);

            // A non-persistent variable is removed by the server when this user leaves the room.
            acceptVariable.IsPersistent = false;
            List<RoomVariable> variables = new List<RoomVariable>();
            variables.Add(acceptVariable);
            // battleRoom must be non-null, or the request has no target room.
            SetRoomVariablesRequest request = new SetRoomVariablesRequest(variables, battleRoom);

            SmartfoxHandlerBase._connection.Send(request);
        }

        public void onJoinedLobby()
        {
            GameObject lobbyObject = GameObject.FindGameObjectWithTag("MultiplayerLobby");

            if (lobbyObject != null)
            {
                Debug.Log("l was not null");
                MultiplayerLobby lobby = lobbyObject.GetComponentInChildren<MultiplayerLobby>();

                Debug.Log("Setting Lobby as active!");
                lobby.active = true;

            }      
        }
    }
}
