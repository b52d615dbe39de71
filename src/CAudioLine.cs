/*
 * Drives a vertical column of tiles as a volume meter and shows how many of them are lit according
 * to _lineVolume. Start clones _tileAsset _tileCount times, stacks the clones bottom-up inside
 * this RectTransform, colours each one from the curve and stores their Images. Update reads that
 * list every frame, so Start must run first.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class CAudioLine : MonoBehaviour {

    private RectTransform _rectTransform;

    public GameObject _tileAsset;

    public int _tileCount = 4;
    public float _separationSize = 1;

    public Color _startColor = Color.red;
    public Color _middleColor = Color.yellow;
    public Color _endColor = Color.green;

    public AnimationCurve _colorCurve;

    [Range(0,1)]
    public float _lineVolume = 1;

    List<Image> _tileImageList;

    void Start () {

        _rectTransform = transform as RectTransform;
        _tileImageList = new List<Image>();

        // The height is split evenly, so a 100-unit-tall line with 4 tiles gives 25 per tile.
        float tileHeight = _rectTransform.sizeDelta.y/((float) _tileCount);

        for(int i =0; i < _tileCount; i++)
        {
            // This places the centre of tile i, so i=1 with 25-unit tiles sits at y=37.5.
            Vector3 position = (Vector3.up * tileHeight * i) + Vector3.up* tileHeight/2f;

            GameObject tile = Instantiate(_tileAsset, Vector3.zero, gameObject.transform.rotation);
            tile.transform.SetParent(transform);

            (tile.transform as RectTransform).anchoredPosition = position;

            tile.transform.localPosition = new Vector3(tile.transform.localPosition.x, 
                                                        tile.transform.localPosition.y, 
                                                        0);
            tile.transform.localScale = Vector3.one;

            // The height shrinks by _separationSize on each side, leaving the visible gaps between
            // tiles.
            Vector2 oldSizeDelta = (tile.transform as RectTransform).sizeDelta;
            (tile.transform as RectTransform).sizeDelta = new Vector2(oldSizeDelta.x, tileHeight- _separationSize*2);

            Image tileImage = tile.GetComponent<Image>();
            _tileImageList.Add(tileImage);

            float evaluation = _colorCurve.Evaluate(i/((float)_tileCount-1f));

            Color resultColor;

            // The curve value picks a half of the gradient: 0.75 gives Lerp(middle, end, 0.5).
            if(evaluation<0.5f)
            {
                resultColor = Color.Lerp(_startColor, _middleColor, evaluation/0.5f);
            }else{
                resultColor = Color.Lerp(_middleColor, _endColor, evaluation/0.5f-1f);
            }

            tileImage.color = resultColor;
        }

        _tileAsset.gameObject.SetActive(false);
    }
	
	// Update is called once per frame
	void Update () {
	    for(int i =0; i < _tileImageList.Count; i++)
        {
            float volumePercentange = i/((float)(_tileImageList.Count-1));

            // With 4 tiles and a volume of 0.5, the fractions 0 and 0.33 are shown, while 0.67 and
            // 1 are hidden.
            bool show = volumePercentange<_lineVolume;
            // The top tile's fraction of 1 is never below the volume, so full volume forces it on.
            if(_lineVolume==1)
            {
                show = true;
            }

            _tileImageList[i].gameObject.SetActive(show);
        }
	}  
}
