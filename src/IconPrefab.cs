/*
 * Pairs a front and a back picture name, and a clickable icon component that stores one such pair
 * with a callback. Call init before onClick, which passes the stored pair to the callback.
 */
using System;
using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.UI;

public class IconStruct
{
    public string frontPicName;

    public string backPicName;
    public IconStruct( string _frontPicName , string _backPicName)
    {
        this.frontPicName = _frontPicName;
        this.backPicName = _backPicName;
    }

    /// <summary>
    /// The player's picName becomes the front picture and frameName becomes the back picture.
    /// </summary>
    public IconStruct( PlayerDBEntity playerDBEntity ) {
        this.frontPicName = playerDBEntity.picName;
        this.backPicName = playerDBEntity.frameName;
    }
}

public class IconPrefab : MonoBehaviour
{

    public IconStruct iconStruct; 
    public Image icon;
    public Image frame;

    /// <summary>
    /// This stays null until init runs, and while it is null a click does nothing.
    /// </summary>
    public Action<IconStruct> callback;

    public IconPrefab() {
    }

    public void init( IconStruct iconStruct, Action<IconStruct> callback ) {
        this.iconStruct = iconStruct;
        this.callback = callback;
    }
    
    public void onClick() {
        if( callback != null ) {
            callback( iconStruct );
        }
    }
}
