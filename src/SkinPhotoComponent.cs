/*
 * Keeps a saved list of skin photos with at most one entry per ID. A later photo with an existing
 * ID is dropped, so the first one's time is kept.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

[Serializable]
public class SkinPhotoComponent : EntityComponent
{
  [Serialize("photos", false)]
  private List<SkinPhotoData> photos = new List<SkinPhotoData>();

  public SkinPhotoComponent()
  {
  }

  public SkinPhotoComponent(SerializationInfo info, StreamingContext context)
    : base(info, context)
  {
  }

  public void AddPhoto(SkinPhotoData skinPhoto)
  {
    if (this.photos.Find(a => a.ID == skinPhoto.ID) != null)
      return;
    this.photos.Add(skinPhoto);
  }

  /// <summary>
  /// ToArray returns a new array, so callers cannot change the stored list through it.
  /// </summary>
  public SkinPhotoData[] GetPhotos() => this.photos.ToArray();
}
