/*
 * Keeps a static registry from a panel's runtime type name to one panel instance, so code that
 * holds only a class name string can find the panel. The first instance registered for a type is
 * kept, and later ones are ignored until Initialize clears the registry.
 */
using UnityEngine;
using System.Collections.Generic;

public static class UI_MultiUIPanelConverter
{
    private static Dictionary<string, MultiUIPanelBase> m_PanelClassNameToMultiUIPanelBaseDict = new Dictionary<string, MultiUIPanelBase>();


    public static void Initialize()
    {
        m_PanelClassNameToMultiUIPanelBaseDict.Clear();
    }

    public static void AddMultiUIPanelBaseClassName(MultiUIPanelBase panel)
    {
        if( panel == null )
        {
            return ;
        }

        string className = panel.GetType().ToString();
        
        if( !m_PanelClassNameToMultiUIPanelBaseDict.ContainsKey( className ) ) 
        {
            m_PanelClassNameToMultiUIPanelBaseDict.Add( className, panel );
        }
    }

    /// <summary>
    /// Returns null for unregistered names; className must not be null.
    /// </summary>
    public static MultiUIPanelBase GetMultiUIPanelBase(string className)
    {
        if( m_PanelClassNameToMultiUIPanelBaseDict.ContainsKey( className ) ) 
        {
            return m_PanelClassNameToMultiUIPanelBaseDict[ className ];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Produces the same key format that registration uses, or an empty string for a null panel.
    /// </summary>
    public static string ConvertToClassName(MultiUIPanelBase panel)
    {
        if( panel == null )
        {
            return string.Empty;
        }

        return panel.GetType().ToString();
    }
    
}
