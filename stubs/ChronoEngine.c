/* Stand-in for the native rendering engine (ChronoEngine.dll, a DirectX renderer), which is not
   rebuilt here. Each function prints one line, its name and its arguments, and reports success. */
#include <stdio.h>
#include <stdint.h>

static int done(void)
{
	fflush(stdout);
	return 1;
}

int hdx_InitEngine(void *handle)
{
	printf("hdx_InitEngine %lu\n", (unsigned long)(uintptr_t)handle);
	done();
	return handle != NULL;
}

int hdx_ResetDevice(void)
{
	printf("hdx_ResetDevice\n");
	return done();
}

int hdx_ResetTexture(int width, int height)
{
	printf("hdx_ResetTexture %d %d\n", width, height);
	return done();
}

int hdx_InitVertexBuffer(int width, int height)
{
	printf("hdx_InitVertexBuffer %d %d\n", width, height);
	return done();
}

void hdx_CleanupResources(void)
{
	printf("hdx_CleanupResources\n");
	done();
}

int hdx_RenderFrame(const char *filename, int scale_num)
{
	printf("hdx_RenderFrame %s %d\n", filename, scale_num);
	return done();
}
