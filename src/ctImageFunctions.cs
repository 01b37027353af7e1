/*
 * Builds slice texture lists and a scanogram overview image for CT views. loadDefaultSlices fills
 * two caller-owned lists in step: slices, and sizes holding each slice's width multiplier. Slices
 * come from the default dataset, are replaced by loaded-set slices where its range overlaps, and
 * are blank outside the dataset. createScanogram then turns each slice into one row of an output
 * texture by summing samples along lines of the slice, using sizes to squeeze compressed slices.
 * The static resdiv is shared: createScanogram sets it to 1 while it runs and restores it at the
 * end.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pairs a texture with the width multiplier given at construction.
/// </summary>
public class ctSliceTexture
{
    Texture2D texture;
    float widthMulti;
    public ctSliceTexture(Texture2D tex, float width)
    {
        texture = tex;
        widthMulti = width;
    }
}

public class ctImageFunctions : MonoBehaviour
{
    public Texture2D blank;
    /// <summary>
    /// Divisor for the scanogram. createScanogram uses its value as the column step and width
    /// divisor, and forces it to 1 for rows so every slice gets a row; with 2, the output is 256
    /// columns wide.
    /// </summary>
    public static int resdiv = 2;
    /// <summary>
    /// start and end are fractions of the default set's slice count. Example: 400 slices, start
    /// 0.25, end 0.75, maxImages 100 gives images 100 to 300, range 200, total 100, so the loop
    /// steps by 2 and loads every second image. slices is cleared first, but sizes is only appended
    /// to, so the two lists line up only if sizes starts empty.
    /// </summary>
    public static void loadDefaultSlices(List<Texture2D> slices, float start, float end, int maxImages, bool useLoadedSet, List<float> sizes)
    {
        //load textures from to slices within the range specified down to a maximum number of slices by discarding every 2nd image, the sizes refer to the width of the image if the image is compressed
        //this is useful when reducing the size of the dataset loaded from 1-2gb to a managebale size
        //set settings
        ctSettingsManager settings = ctSettingsManager.Instance();  

        int numImages = settings.defaultSet.numSlices;

        int startImage = UnityEngine.Mathf.RoundToInt(numImages*start);
        int endImage = UnityEngine.Mathf.RoundToInt(numImages*end);
        int range = UnityEngine.Mathf.Abs(endImage-startImage);
        float total = range;
        // When maxImages is at least the range, total equals range and the step is 1. A range of 0
        // adds no slices.
        if(maxImages<range)
        {
            total = maxImages;
        }

        bool reverseImages = false;
        if(startImage > endImage)
        {
            reverseImages = true;
        }
            
        slices.Clear();
        float imageStepf;
        float boundaryStart=0;
        float boundaryEnd=0;
        List<Texture2D> loadedSetSlicesInRange = new List<Texture2D>();
        loadedSetSlicesInRange.Clear();
        if(useLoadedSet)
        {
            // Loaded-set positions are flipped (1 - pos) and scaled to default image numbers.
            // Example: startPos 0.8, endPos 0.6, 400 images gives boundaries 80 and 160.
            boundaryStart = UnityEngine.Mathf.Min(1-settings.loadedSet.startPos,1-settings.loadedSet.endPos) * numImages;
            boundaryEnd = UnityEngine.Mathf.Max(1-settings.loadedSet.startPos,1-settings.loadedSet.endPos) * numImages;
            float loadedSetShare = UnityEngine.Mathf.Abs(settings.loadedSet.endPos-settings.loadedSet.startPos);
            float numToLoad = UnityEngine.Mathf.Abs(endImage-startImage);
            
            // getLoaded advances by numSlices / imageStepf, so about imageStepf entries are
            // collected whatever the loaded set's size. Example: share 0.2 gives imageStepf 680;
            // with 340 loaded slices the step is 0.5, so slices repeat in the list.
            imageStepf = 1700 * loadedSetShare *2;

            //load all the loaded set images within the range specified, dont load the dataset				
            float getLoaded=0;
            while(getLoaded<settings.loadedSet.numSlices)
            {
                int imageNum = UnityEngine.Mathf.RoundToInt(getLoaded);

                // When the loaded set runs from high to low positions, it is read from its last
                // slice backward.
                if(settings.loadedSet.startPos>settings.loadedSet.endPos)
                {
                    imageNum = UnityEngine.Mathf.RoundToInt(settings.loadedSet.numSlices-1-getLoaded);
                }
                // Drops indices that rounding pushes outside the loaded set.
                if((imageNum)<(settings.loadedSet.numSlices)&(imageNum>-1))
                {
                    loadedSetSlicesInRange.Add(settings.loadedSet.sliceTextures[imageNum]);
                }
                getLoaded += (settings.loadedSet.numSlices/imageStepf);
            }
            //load the images which are in the loaded set
        }

        //load the remaining 

        for(float i=0;i<range;i+=(range/total))
        {
            int imageNum = UnityEngine.Mathf.RoundToInt(i+startImage);
            if(reverseImages)
            {
                imageNum = UnityEngine.Mathf.RoundToInt(startImage - i);
            }
               
            // Image 0 also counts as outside. Blank slices always get size 1.
            if(imageNum<1|imageNum>=numImages)//if outside the full range make it black
            {
                slices.Add(ctSettingsManager.Instance().blankSlice);
                sizes.Add(1);
            }
            else if((useLoadedSet)&&((imageNum>(boundaryStart))&(imageNum<boundaryEnd)))
            {

                // The offset into the collected list is the distance from boundaryStart. Example:
                // boundaryStart 80 and image 100 give index 20. If the list is too short, the
                // default resource is used instead.
                int loadedSetIndex = UnityEngine.Mathf.RoundToInt(imageNum-boundaryStart);
                if((loadedSetIndex>-1)&&(loadedSetIndex<loadedSetSlicesInRange.Count))
                {
                    slices.Add(loadedSetSlicesInRange[loadedSetIndex]);
                    sizes.Add(settings.loadedSet.widthMulti);
                }
                else
                {
                    // The image number is zero-padded to four digits, so 42 becomes ax0042.
                    slices.Add(Resources.Load("ct data/adult male/default/ax"+imageNum.ToString("0000")) as Texture2D);
                    sizes.Add(1);
                }
            }
            else
            {
                
                slices.Add(Resources.Load("ct data/adult male/default/ax"+imageNum.ToString("0000")) as Texture2D);
                sizes.Add(1);
            }
        }

        loadedSetSlicesInRange.Clear();
    }

    /// <summary>
    /// Returns without touching outTex when slices is null or empty. The lat flag chooses which
    /// axis of the slice is summed into each output pixel. Each sum adds red values sampled every
    /// xStep pixels.
    /// </summary>
    public static void createScanogram(List<Texture2D> slices, Texture2D outTex, bool lat,List<float> sizes=null)
    {
        //generate the overview image from a set of slices
        if(slices==null||slices.Count<1)
        {
            return;
        }
        int lineRes = 512;

        int initdiv = resdiv;
        resdiv = 1;
        int xStep = 4;

        // Because resdiv is now 1, ylength equals slices.Count. Example: resdiv 2 and 300 slices
        // give a 256×300 texture.
        int xlength = lineRes/initdiv;
        int ylength = slices.Count/resdiv;

        outTex.Reinitialize(xlength,ylength);

        // Width and height are taken from the first slice and applied to all slices.
        int sliceWidth = slices[0].width;
        int sliceHeight = slices[0].height;

        Color[] pix = new Color[xlength*ylength];
        int pixel = 0;

        bool useMods = false;
        if(sizes!=null)
        {
            useMods = true;
        }

        for(int y =0;y<ylength;y++)
        {
            int index = y;
            Color32[] currentImage;
            // When sizes is shorter than the number of rows, a blank slice is used and the index
            // is clamped to the last size.
            if(sizes!=null && index>=sizes.Count)
            {
                index = sizes.Count-1;
                currentImage = ctSettingsManager.Instance().blankSlice.GetPixels32(0);
            }
            else
            {
                currentImage = slices[index*resdiv].GetPixels32(0);
            }
            int modStart = 0;
            int modEnd = 511;
            if(useMods)
            {
                // For a size below 1, the sampled band narrows. Example: width 512 and size 0.5
                // give modStart 128 and modEnd 383. A size above 1 makes modStart negative.
                modStart = UnityEngine.Mathf.RoundToInt( ((1-sizes[index])/2)*sliceWidth);
                modEnd = UnityEngine.Mathf.RoundToInt(511-((1-sizes[index])/2)*sliceWidth);

            }

            if(lat)
            {
                float modifyLat = 0;
                // A negative modStart means a size above 1. The read position then starts offset;
                // for example, size 1.5 gives 63.875.
                if(modStart<0)//start max image at middle of saggital
                {
                    modifyLat = (511*sizes[index]-511)/4;
                }
                for(int x = 0; x<sliceHeight;x+=initdiv)
                {

                    float col = 0;
                    bool addDots = false;
                    
                    if(((x>=modStart)&(x<=modEnd)))
                    {
                        addDots =true;
                        if(useMods)
                        {
                            if(sizes[index]!=1)
                            {
                                // Inside the band the read position advances by initdiv / size per
                                // column, so the whole slice is squeezed into the band. Example:
                                // size 0.5 and initdiv 2 give a step of 4, and 128 band columns ×
                                // 4 cover 512 source pixels.
                                modifyLat += (511/ (sizes[index]*511))*initdiv;
                            }
                        }
                    }
                    if(!useMods||sizes[index]==1)
                    {
                        modifyLat = x;
                    }

                    if(addDots)
                    {
                        for(int s = 0; s<sliceWidth;s+=xStep)
                        {
                            // The lat branch reads along the row at modifyLat. Reads past the end
                            // of the pixel array are skipped.
                            int spot = sliceHeight*UnityEngine.Mathf.RoundToInt(modifyLat) + s;
                            if(spot<currentImage.Length)
                            {
                                col+=currentImage[spot].r;
                                // Red values above 216 add a further 500 to the sum.
                                if(currentImage[spot].r>216)
                                {
                                    col+=500;
                                }
                            }
                        }
                    }

                    pix[pixel] = new Color(col,col,col,1);

                    pixel++;
                }
            }
            else
            {
                float modifyLat = 0;
                if(modStart<0)//start max image at middle of saggital
                {
                    modifyLat = (511*sizes[index]-511)/4;
                }
                for(int x = 0; x<sliceWidth;x+=initdiv)
                {
                    float col = 0;
                    bool addDots = false;
                    
                    if(((x>=modStart)&(x<=modEnd)))
                    {
                        addDots =true;
                        if(useMods)
                        {
                            modifyLat += (511/ (sizes[index]*511))*initdiv;
                        }

                    }
                    if(!useMods)
                    {
                        modifyLat = x;
                    }

                    if(addDots)
                    {
                        for(int s = 0; s<sliceHeight;s+=xStep)
                        {
                            // The non-lat branch reads down the column at modifyLat, sampling
                            // every xStep rows.
                            int spot = sliceHeight*s + UnityEngine.Mathf.RoundToInt(modifyLat);
                            if(spot<currentImage.Length)
                            {
                                col+=currentImage[spot].r;
                                if(currentImage[spot].r>216)
                                {
                                    col+=500;
                                }
                            }
                        }
                    }
                    pix[pixel] = new Color(col,col,col,1);

                    pixel++;
                }	
            }
        }

        //normalize and save the image
        float maxVal=0;
        // Finds the largest sum. All three channels hold the same value, so checking red is
        // enough.
        for(int i=0;i<pix.Length;i++)
        {
            if(pix[i].r>maxVal)
            {
                maxVal = pix[i].r;
            }
        }
        // Scales so the brightest pixel becomes 1. If every sum is 0 (maxVal 0), the image is left
        // black.
        Color modif  = maxVal > 0 ? new Color(1/maxVal,1/maxVal,1/maxVal,1) : Color.white;
        for(int i=0;i<pix.Length;i++)
        {
            
            pix[i] *=modif;
            pix[i].a = 1;
        }


        outTex.SetPixels(pix);
        outTex.Apply();
        // Restores the resdiv value saved in initdiv.
        resdiv = initdiv;
                    
    }	
}
