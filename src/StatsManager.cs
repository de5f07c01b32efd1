/*
 * Maps a value onto a row of icon children, each worth an equal share of the maximum and shown
 * full, half or empty. RefreshBarLeft fills from the first child and RefreshBarRight from the
 * last. HasChangeRight applies RefreshBarRight's thresholds but only reports whether any child's
 * texture differs. Each child needs a RawImage.
 */
using UnityEngine;
using UnityEngine.UI;

public static class StatsManager
{
  public static void RefreshBarLeft(Texture fullIcon, Texture halfIcon, Texture emptyIcon, Transform parent,
    float maxValue, float currentValue)
  {
    int amount = parent.childCount;
    // For example, 10 children and max 20 make each icon worth 2. Icon i is full if value > 2i−1
    // and half if value > 2i−2. So value 7 gives icons 1–3 full, icon 4 half and icons 5–10 empty.
    float onePerChild = maxValue / amount;
    float halfOfOnePerChild = onePerChild / 2;
    for (var i = 1; i <= amount; i++)
    {
      if ((i * onePerChild) - halfOfOnePerChild < currentValue)
      {
        parent.GetChild(i - 1).GetComponent<RawImage>().texture = fullIcon;
      }
      else if ((i * onePerChild) - onePerChild < currentValue)
      {
        parent.GetChild(i - 1).GetComponent<RawImage>().texture = halfIcon;
      }
      else
      {
        parent.GetChild(i - 1).GetComponent<RawImage>().texture = emptyIcon;
      }
    }
  }

  public static void RefreshBarRight(Texture fullIcon, Texture halfIcon, Texture emptyIcon, Transform parent,
    float maxValue, float currentValue)
  {
    int amount = parent.childCount;
    float onePerChild = maxValue / amount;
    float halfOfOnePerChild = onePerChild / 2;
    for (var i = 1; i <= amount; i++)
    {
      if ((i * onePerChild) - halfOfOnePerChild < currentValue)
      {
        // amount − i walks the children backward, so this bar fills from its right end.
        parent.GetChild(amount - i).GetComponent<RawImage>().texture = fullIcon;
      }
      else if ((i * onePerChild) - onePerChild < currentValue)
      {
        parent.GetChild(amount - i).GetComponent<RawImage>().texture = halfIcon;
      }
      else
      {
        parent.GetChild(amount - i).GetComponent<RawImage>().texture = emptyIcon;
      }
    }
  }

  public static bool HasChangeRight(Texture fullIcon, Texture halfIcon, Texture emptyIcon, Transform parent,
    float maxValue, float currentValue)
  {
    int amount = parent.childCount;
    float onePerChild = maxValue / amount;
    float halfOfOnePerChild = onePerChild / 2;
    for (var i = 1; i <= amount; i++)
    {
      if ((i * onePerChild) - halfOfOnePerChild < currentValue)
      {
        if (parent.GetChild(amount - i).GetComponent<RawImage>().texture != fullIcon)
        {
          // Returns at the first mismatch; false means every icon already shows the right texture.
          return true;
        }
      }
      else if ((i * onePerChild) - onePerChild < currentValue)
      {
        if (parent.GetChild(amount - i).GetComponent<RawImage>().texture != halfIcon)
        {
          return true;
        }
      }
      else
      {
        if (parent.GetChild(amount - i).GetComponent<RawImage>().texture != emptyIcon)
        {
          return true;
        }
      }
    }
    return false;
  }
}
