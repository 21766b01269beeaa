/*
 * Base list entry for an operation. setData stores the operation and click callback, sets the main
 * image, hands the operation to the optional timer, and updates the optional reminder badge.
 * Clicks forward the entry to the callback, and setSelected toggles up to two highlight objects.
 */
using UnityEngine;
using System;
using Dorvimex.Game.XOperation;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.DataStructures;

public class UI_XOperation_SItem : MonoBehaviour {

    public UI_XOperation_Timer timer;

    public Image imgMain;

    public XOperationBase data;
    public Action<UI_XOperation_SItem> onClickSItem_Callback;

    public XOperationStatus prevStatus;
    public DorvimexTuple<DateTime, string> nextCloseEvent;
    public DorvimexTuple<DateTime, string> nextOpenEvent;

    public GameObject selectingObject;
    public GameObject selectingObject2;

    public GameObject reminder;

    public void setData( XOperationBase data, Action<UI_XOperation_SItem> callback ) {
        this.data = data;
        this.onClickSItem_Callback = callback;

        if ( this.imgMain != null ) {
            // A pic beginning with "http" is downloaded through the shared CoroutineRunner; any
            // other value is loaded as a local sprite by that name.
            if ( data.pic.StartsWith( "http" ) ) {
                ImageLoader.loadImageFromWWW( CoroutineRunner.Instance, imgMain, data.pic );
            }
            else
                this.imgMain.sprite = ImageLoader.LoadOtherPic( data.pic );
        }

        prevStatus = XOperationStatus.NotEnable;

        if ( this.timer != null ) {
            this.timer.setData( data );
        }

        refreshReminder();
    }

    public void OnClickSItem() {
        if ( onClickSItem_Callback != null ) {
            onClickSItem_Callback( this );
        }
    }

    public virtual void setSelected( bool selected ) {
        if ( this.selectingObject != null ) {
            this.selectingObject.SetActive( selected );
        }
        if ( this.selectingObject2 != null ) {
            this.selectingObject2.SetActive( selected );
        }
    }

    public void refreshReminder() {
        if ( reminder != null ) {
            // The badge shows when XDataHelper reports the operation as ready to claim; without a
            // reminder object nothing is checked.
            bool isReadyToAquire = XDataHelper.getReminderStatus( data );
            reminder.gameObject.SetActive( isReadyToAquire );
        }
    }
}
