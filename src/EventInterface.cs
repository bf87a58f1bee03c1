/*
 * Routes Unity EventSystem pointer and drag callbacks to named handlers. AddOnEvent puts at most
 * one Listener on an object and stores a callback under an event name. The Listener's interface
 * methods look up their own name and pass the object's transform. Pointer down and up only toggle
 * a pressed flag, which Update turns into an "onPress" call every frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// UI 事件：给物体挂一个监听组件，按事件名回调
/// </summary>
public static class EventInterface
{
    public class Listener : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        Dictionary<string, Action<Transform>> events = new Dictionary<string, Action<Transform>>();
        bool pressed;

        //一个事件一个回调：再注册就替换，重开的界面不会重复回调
        public void Add(string evt, Action<Transform> cb)
        {
            events[evt] = cb;
        }

        void call(string evt)
        {
            Action<Transform> cb;
            // An event with no registered callback is ignored.
            if (events.TryGetValue(evt, out cb))
            {
                cb(transform);
            }
        }

        public void OnPointerClick(PointerEventData eventData) { call("ButtononClick"); }
        public void OnPointerDown(PointerEventData eventData) { pressed = true; }
        public void OnPointerUp(PointerEventData eventData) { pressed = false; }
        public void OnPointerEnter(PointerEventData eventData) { call("onEnter"); }
        public void OnPointerExit(PointerEventData eventData) { call("onExit"); }
        public void OnBeginDrag(PointerEventData eventData) { call("OnBeginDrag"); }
        public void OnDrag(PointerEventData eventData) { call("onDrag"); }
        public void OnEndDrag(PointerEventData eventData) { call("onEndDrag"); }

        //按住时每帧回调
        void Update()
        {
            if (pressed)
            {
                call("onPress");
            }
        }
    }

    public static void AddOnEvent(Transform tr, Action<Transform> cb, string evt = "ButtononClick")
    {
        // Reusing an existing Listener lets several event names share one component on the object.
        Listener listener = tr.GetComponent<Listener>();
        if (listener == null)
        {
            listener = tr.gameObject.AddComponent<Listener>();
        }
        listener.Add(evt, cb);
    }

    public static void AddOnEvent(Transform tr, Action<Transform, object[]> cb, string evt, object[] args)
    {
        // The args array is captured once, and every later call passes that same array.
        AddOnEvent(tr, go => cb(go, args), evt);
    }
}
