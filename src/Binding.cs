/*
 * Delegate signatures for loading an asset from a path and a type, getting an asset's path, and
 * mapping a path to a GUID.
 */
using UnityEngine;
using System;

public delegate UnityEngine.Object AssetLoaderDelegate( string path, System.Type type );
public delegate string GetAssetPathDelegate( UnityEngine.Object asset );
public delegate string GUIDFromPathDelegate( string path );
