/*
 * Stand-in for dtmx_lib.dll, the vendor's native Data Matrix library that 002's DMLibWrapper imports
 * (not to be had). Only its three functions, written from that caller, over Debian's libdmtx
 * (libdmtx-dev): set_dmtx_params keeps the symbol size (rows x cols, 0 = smallest square that holds
 * the data), the module size in pixels and the colour reversal; get_dmtx_size gives the symbol's size
 * in pixels; draw_dmtx hands each module to the callback as a rectangle (x, y, width, height, dark).
 * The text comes as the caller's bytes (Mono passes UTF-8); the engine's "\<DMX_FNC1>" is FNC1.
 * ECC 200 is the only error correction libdmtx has; ecc_level and char_set are kept but not used.
 * Each function returns 0 on success, 1 when the data does not fit the requested size.
 */
#include <dmtx.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

typedef void (*dmtx_callback)(uint32_t x, uint32_t y, uint32_t width, uint32_t height, int32_t dark);

static const char FNC1_ENGINE[] = "\\<DMX_FNC1>";
#define FNC1_BYTE 0xFF /* never a byte of UTF-8 text */

static uint32_t p_rows, p_cols, p_mod_size = 1, p_ecc_level = 200, p_char_set = 8;
static int32_t p_reverse;

uint32_t set_dmtx_params(uint32_t rows, uint32_t cols, uint32_t mod_size, uint32_t ecc_level, uint32_t char_set,
                         int32_t reverse_color)
{
   p_rows = rows;
   p_cols = cols;
   p_mod_size = mod_size > 0 ? mod_size : 1;
   p_ecc_level = ecc_level;
   p_char_set = char_set;
   p_reverse = reverse_color;
   return 0;
}

/* The symbol of the text under the current parameters, or NULL. */
static DmtxEncode *encode(const char *data, uint32_t data_length)
{
   size_t len = strlen(data), fnc1_len = strlen(FNC1_ENGINE), i = 0;
   unsigned char *bytes = malloc(len + 1);
   int n = 0, size_idx = DmtxSymbolSquareAuto;
   DmtxEncode *enc;

   (void)data_length; /* a count of UTF-16 characters; the bytes end at the terminating zero */
   while (i < len) {
      if (strncmp(data + i, FNC1_ENGINE, fnc1_len) == 0) {
         bytes[n++] = FNC1_BYTE;
         i += fnc1_len;
      }
      else
         bytes[n++] = (unsigned char)data[i++];
   }
   if (p_rows > 0 && p_cols > 0) {
      for (size_idx = DmtxSymbol16x48; size_idx >= 0; size_idx--)
         if (dmtxGetSymbolAttribute(DmtxSymAttribSymbolRows, size_idx) == (int)p_rows &&
             dmtxGetSymbolAttribute(DmtxSymAttribSymbolCols, size_idx) == (int)p_cols)
            break;
   }
   enc = size_idx == -1 || n == 0 ? NULL : dmtxEncodeCreate();
   if (enc != NULL) {
      dmtxEncodeSetProp(enc, DmtxPropSizeRequest, size_idx);
      dmtxEncodeSetProp(enc, DmtxPropMarginSize, 0);
      dmtxEncodeSetProp(enc, DmtxPropModuleSize, 1);
      dmtxEncodeSetProp(enc, DmtxPropFnc1, FNC1_BYTE);
      if (dmtxEncodeDataMatrix(enc, n, bytes) == DmtxFail)
         dmtxEncodeDestroy(&enc);
   }
   free(bytes);
   return enc;
}

uint32_t get_dmtx_size(const char *data, uint32_t data_length, uint32_t *width, uint32_t *height)
{
   DmtxEncode *enc = encode(data, data_length);
   if (enc == NULL) {
      *width = *height = 0;
      return 1;
   }
   *width = dmtxGetSymbolAttribute(DmtxSymAttribSymbolCols, enc->region.sizeIdx) * p_mod_size;
   *height = dmtxGetSymbolAttribute(DmtxSymAttribSymbolRows, enc->region.sizeIdx) * p_mod_size;
   dmtxEncodeDestroy(&enc);
   return 0;
}

uint32_t draw_dmtx(const char *data, uint32_t data_length, dmtx_callback callback)
{
   DmtxEncode *enc = encode(data, data_length);
   int rows, cols, row, col, dark;
   if (enc == NULL)
      return 1;
   rows = dmtxGetSymbolAttribute(DmtxSymAttribSymbolRows, enc->region.sizeIdx);
   cols = dmtxGetSymbolAttribute(DmtxSymAttribSymbolCols, enc->region.sizeIdx);
   /* libdmtx counts symbol rows from the bottom (the finder's solid row is row 0) */
   for (row = 0; row < rows; row++)
      for (col = 0; col < cols; col++) {
         dark = (dmtxSymbolModuleStatus(enc->message, enc->region.sizeIdx, row, col) & DmtxModuleOnRGB) != 0;
         callback(col * p_mod_size, (rows - 1 - row) * p_mod_size, p_mod_size, p_mod_size, dark != (p_reverse != 0));
      }
   dmtxEncodeDestroy(&enc);
   return 0;
}
