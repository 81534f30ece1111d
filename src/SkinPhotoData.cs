/*
 * Saved record of one skin photo, holding its ID and time. Vo looks up the matching SkinPhotoInfo
 * config row by ID on every access.
 */
using GameConfig;
using System;
using System.Runtime.Serialization;

[Serializable]
public class SkinPhotoData : SerializableObject
{
  [Serialize("id", false)]
  public int ID;
  [Serialize("time", false)]
  public DateTime time;

  public SkinPhotoData()
  {
  }

  public SkinPhotoData(SerializationInfo info, StreamingContext context)
    : base(info, context)
  {
  }

  public SkinPhotoInfo Vo => this.GetConfig<SkinPhotoInfoCfg>()[this.ID];
}
