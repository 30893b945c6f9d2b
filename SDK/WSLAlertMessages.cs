/*
 * Converts an alert-message response from the WSL client library into local objects.
 * WSLAlertMessages copies the header fields and wraps each client alert in a Message, and each
 * Message wraps its Description. Levels are translated between the client and local
 * ALERTMESSAGELEVEL enums, and the alerts keep the order in which the response enumerates them.
 */
using System;

namespace Obrotro.Licensing.Admin.SDK
{

    public class Description
    {
        public string Title { get; set; }
        public string Detail { get; set; }
        public string Action { get; set; }

        public Description(WSL.SDK.Client.AlertMessages.Description desc)
        {
            this.Title = desc.Title;
            this.Detail = desc.Detail;
            this.Action = desc.Action;
        }
    }

    public class Message
    {
        public string TypeCode { get; set; }
        public ALERTMESSAGELEVEL Level { get; set; }
        public int Priority { get; set; }
        public Description Description { get; set; }

        public Message(WSL.SDK.Client.AlertMessages.Message message)
        {
            this.TypeCode = message.TypeCode;
            // Translates the client level into the local enum by name. Any value other than Alarm,
            // Alert or Info falls back to Alert rather than throwing.
            switch (message.Level)
            {
                case WSL.SDK.Client.ALERTMESSAGELEVEL.Alarm:
                    this.Level = ALERTMESSAGELEVEL.Alarm;
                    break;
                case WSL.SDK.Client.ALERTMESSAGELEVEL.Alert:
                    this.Level = ALERTMESSAGELEVEL.Alert;
                    break;
                case WSL.SDK.Client.ALERTMESSAGELEVEL.Info:
                    this.Level = ALERTMESSAGELEVEL.Info;
                    break;
                default:
                    this.Level = ALERTMESSAGELEVEL.Alert;
                    break;
            }
            this.Priority = message.Priority;
            // message.Description must be non-null, because the Description constructor reads its
            // properties directly.
            this.Description = new Description(message.Description);
        }
    }

    public class WSLAlertMessages
    {
        public string ProductEditionModel { get; set; }
        public string BurninDate { get; set; }
        public string MetaData { get; set; }
        public int FilterThreshold { get; set; }
        public ANNOYANCEREQUESTER AnnoyanceRequester { get; set; }
        public Message[] AlertList { get; set; }

        public WSLAlertMessages(WSL.SDK.Client.AlertMessages response)
        {
            this.ProductEditionModel = response.ProductEditionModel;
            this.BurninDate = response.BurninDate;
            this.MetaData = response.MetaData;
            this.FilterThreshold = response.FilterThreshold;
            // AnnoyanceRequester is set to ADMIN whatever the response holds; it is not copied
            // from the response.
            this.AnnoyanceRequester = ANNOYANCEREQUESTER.ADMIN;
            // The array is sized from AlertList.Count and filled in enumeration order, so an empty
            // list gives an empty array and a null list throws.
            this.AlertList = new Message[response.AlertList.Count];
            int i = 0;
            foreach (WSL.SDK.Client.AlertMessages.Message alertItem in response.AlertList)
            {
                this.AlertList[i++] = new Message(alertItem);
            }
        }

    }
}
