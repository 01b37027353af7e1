#!/bin/sh
# Stand-in for the product's external DICOM converter ImageConvert.bat, which is not here.
# ImageConvert.bat SOURCE TARGET MODE (as dcmToJpg.convertDcm calls it): converts each .dcm file of
# the folder SOURCE to a .jpg of the same name in the folder TARGET. The work goes to dcmtk's
# dcmj2pnm (Debian package dcmtk): Debian 12's ImageMagick reads no image from a DICOM file.
# MODE is not used.
[ -d "$1" ] || { echo "ImageConvert: no folder $1" >&2; exit 1; }
mkdir -p "$2" || exit 1
status=0
for f in "$1"/*.dcm; do
    [ -e "$f" ] || continue
    dcmj2pnm --quiet --write-jpeg "$f" "$2/$(basename "$f" .dcm).jpg" || status=1
done
exit $status
