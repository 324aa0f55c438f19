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
    public class SmartfoxHandlerWithLobby : SmartfoxHandlerBase
    {
        public SmartfoxHandlerWithLobby()
        {
        }

        public void Awake()
        {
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
            SmartfoxHandlerBase._connection.Send(request);
        }

        public User isAcceptVarOwnerInBattleRoom(SFSRoomVariable aVariable)
        {
            Debug.Log("Variable name is: " + ((SFSUserVariable)aVariable).Name);
            if (((SFSUserVariable)aVariable).Name.StartsWith("Accept"))
            {
                //XXX Right now we strip the Accept Prefix from the Variable name, and use that since we are only supposed to be changing our own accept variables
                //XXX Technically this isn't 100 per cent accurate, since if we were nto supposed to be accepting, we wouldn't be in this server request then
                //XXX More ideal would be if we could embed the id in the RoomVariable itself

                //XXX Convert the remainder of the string to an int  - A easier method may exist in the newer API
                int userID = System.Convert.ToInt32(((SFSUserVariable)aVariable).Name.Substring(6));

                //XXX Notice we use the battle room not aVariable.OwnerRoom. Technically should be the same thing, but couldn't quite tell if the aVariable.OwnerRoom
                //XXX  would become "The lobby" instead, if the referecne was no longer good

                SFSRoom aRoom = battleRoom;
                User aUser = aRoom.GetUserById(userID);
                return aUser;
            }
            return null;
        }

        public bool isMyAcceptanceVariable(SFSRoomVariable aVariable)
        {
            if (((SFSUserVariable)aVariable).Name == "Accept" + SmartfoxHandlerBase._connection.MySelf.Id)
                return true;

            else
                return false;
        }

        //XXX Right now all we are really doing here is marking ourselves as accepted, and the user count change even will handle starting the battle
        public void setMyGameAccept(bool aAccept)
        {
            Room aRoom = battleRoom;

            SFSRoomVariable sVar = new SFSRoomVariable("Accept" + SmartfoxHandlerBase._connection.MySelf.Id, aAccept);

            sVar.IsPersistent = false;
            List<RoomVariable> rvar = new List<RoomVariable>();
            rvar.Add(sVar);
            SetRoomVariablesRequest srVar = new SetRoomVariablesRequest(rvar, battleRoom);

            SmartfoxHandlerBase._connection.Send(srVar);
        }

        public void onJoinedLobby()
        {
            GameObject obj = GameObject.FindGameObjectWithTag("MultiplayerLobby");

            if (obj != null)
            {
                Debug.Log("l was not null");
                MultiplayerLobby account = obj.GetComponentInChildren<MultiplayerLobby>();

                Debug.Log("Setting Lobby as active!");
                account.active = true;

            }      
        }
    }
}
