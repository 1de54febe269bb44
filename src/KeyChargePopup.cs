/*
 * A popup that buys the item with id "heart01" through the game server. OnEnable and OnDisable add
 * and remove the purchase-ack handler. A click sends the purchase packet and shows the indicator,
 * which stays up until the ack arrives. On success, the ack's currency totals and recharge time
 * replace the local values, then a success alert opens and the popup closes. On failure, the popup
 * closes and a shortage popup for the result code opens.
 */
using BRIVONOR;
using UnityEngine;

public class KeyChargePopup : MonoBehaviour
{
    void OnEnable()
    {
        // A delegate made from the same method and target compares equal, so OnDisable's new
        // delegate removes this registration.
        Singleton<NetworkHandler>.Instance.Add_G2C_Handler<G2C_RequestPurchaseItemAck>(new NetworkHandler.delegateOnReceivedPacket<G2C_RequestPurchaseItemAck>(OnG2C_RequestPurchaseItemAckHandler));
    }

    void OnDisable()
    {
        Singleton<NetworkHandler>.Instance.Remove_G2C_Handler<G2C_RequestPurchaseItemAck>(new NetworkHandler.delegateOnReceivedPacket<G2C_RequestPurchaseItemAck>(OnG2C_RequestPurchaseItemAckHandler));
    }

    void OnClickCloseButton()
    {
        MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.KEY_CHARGE_POPUP);
    }

    void OnClickFullCharge()
    {
        // The purchased item id is fixed, so every click buys the same item.
        string type = "heart01";

        C2G_RequestPurchaseItem packet = new C2G_RequestPurchaseItem();
        packet.item_id = type;
        Singleton<Network>.Instance.SendPacket(packet);

        Indicator.inst.View();
    }

    void OnG2C_RequestPurchaseItemAckHandler(G2C_RequestPurchaseItemAck packet)
    {
        Indicator.inst.Hide();

        if (packet.result_code ==  (int)eResultCode.RESULT_SUCCESS)
        {
            // The server's resulting totals overwrite the local ones rather than being added to
            // them.
            ReceivedData.inst.myData.gold = packet.result_gold;
            ReceivedData.inst.myData.ruby = packet.result_ruby;
            ReceivedData.inst.myData.ticket = packet.result_ticket;
            HeartSystem.inst.SetRechargedTime(packet.ticket_at);
            {
                GameObject obj = MainSystemManager.LoadPrefab(MainSystemManager.PREFAB_INDEX.AlERTPOPUP);

                string alertText = TextManager.GetText("txtSucceededBuyKey");

                // The localized template's first placeholder is filled with the fixed argument 5.
                string setText = string.Format(alertText, 5);

                obj.GetComponent<AlertPopup>().Init(string.Empty, setText, string.Empty, null);
            }
            OnClickCloseButton();
        }
        else
        {
            // On failure the popup is removed before the shortage popup for the result code
            // appears.
            MainSystemManager.RemovePrefab(MainSystemManager.PREFAB_INDEX.KEY_CHARGE_POPUP);

            RetroUtil.inst.NotEnoughtPopup((eResultCode)packet.result_code);
        }
    }
}
