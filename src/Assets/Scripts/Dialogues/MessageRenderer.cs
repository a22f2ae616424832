using UnityEngine;

namespace Assets.Scripts.Dialogues
{
    /// <summary>
    /// Shows what a "Display Message" node sends: the message is written out at its WriteSpeed in
    /// characters per second below its speaker, and once it stands whole OnMessageDone is called.
    /// A new message replaces the one shown.
    /// </summary>
    public class MessageRenderer : MonoBehaviour
    {
        UIRenderer uiRenderer;
        GameObject gameCamera;

        MessageEvent currentMessage;
        float writtenCharacters;
        bool isWriting;

        void Start()
        {
            uiRenderer = GetComponent<UIRenderer>();
            gameCamera = GameObject.Find("Game Camera");
            MessageEvent.Register(OnMessage);
        }

        void OnDestroy()
        {
            MessageEvent.Unregister(OnMessage);
        }

        void OnMessage(MessageEvent messageEvent)
        {
            currentMessage = messageEvent;
            writtenCharacters = 0;
            isWriting = true;
        }

        void Update()
        {
            if (!isWriting)
                return;

            writtenCharacters += currentMessage.WriteSpeed * Time.deltaTime;
            if (writtenCharacters >= currentMessage.Message.Length)
            {
                writtenCharacters = currentMessage.Message.Length;
                isWriting = false;
                // Two of MessageEvent's constructors leave the callback null.
                if (currentMessage.OnMessageDone != null)
                    currentMessage.OnMessageDone();
            }
        }

        void OnRenderObject()
        {
            if (currentMessage == null)
                return;

            Vector3 cameraPosition = gameCamera.transform.position;
            if (!string.IsNullOrEmpty(currentMessage.Speaker))
                uiRenderer.DrawTextShadowed(currentMessage.Speaker + ":", new Vector3(-152, -84, 0) + cameraPosition, Color.white, Color.black);
            uiRenderer.DrawTextShadowed(currentMessage.Message.Substring(0, (int)writtenCharacters), new Vector3(-152, -96, 0) + cameraPosition, Color.white, Color.black);
        }
    }
}
